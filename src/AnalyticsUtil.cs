/*
 * Fans analytics events out to a fixed set of providers: the constructor creates and registers
 * four of them, Awake initializes each one once, and both LogEvent overloads forward every call to
 * each provider in registration order.
 */
using alranix;
using System.Collections.Generic;

class AnalyticsUtil : UnityGlobalObject<AnalyticsUtil>
{
    bool _initialized = false;
    List<BaseAnalyticsProvider> _analyticsProviderList = new List<BaseAnalyticsProvider>();
    Dictionary<string, BaseAnalyticsProvider> _analyticsProviderMap = new Dictionary<string, BaseAnalyticsProvider>();

    public AnalyticsUtil()
    {
        addAnalyticsProvider<FacebookAnalyticsProvider>();
        addAnalyticsProvider<AppsFlyerAnalyticsProvider>();
        addAnalyticsProvider<UmengAnalyticsProvider>();
        addAnalyticsProvider<CMPlayAnalyticsProvider>();
    }


    /// <summary>
    /// Instantiates T with its parameterless constructor and adds it to both collections; the list
    /// keeps duplicates, while a repeated providerId replaces the earlier map entry.
    /// </summary>
    T addAnalyticsProvider<T>() where T : BaseAnalyticsProvider
    {
        T provider = System.Activator.CreateInstance<T>();
        this._analyticsProviderList.Add(provider);
        this._analyticsProviderMap[provider.providerId] = provider;
        return provider;
    }

    void Awake()
    {
        // The flag keeps a second Awake call from initializing the providers again.
        if (!this._initialized)
        {
            foreach (BaseAnalyticsProvider provider in _analyticsProviderList)
            {
                provider.Initialize();
            }
            this._initialized = true;
            UnityEngine.MonoBehaviour.print("[AnalyticsUtil] initialize Ended.");
        }
    }

    void OnApplicationPause(bool isPause)
    {
    }

    public void LogEvent(string name, string key, object value)
    {
        foreach (BaseAnalyticsProvider provider in _analyticsProviderList)
        {
            provider.LogEvent(name, key, value);
        }
    }

    public void LogEvent(string name, Dictionary<string, object> list)
    {
        foreach (BaseAnalyticsProvider provider in _analyticsProviderList)
        {
            provider.LogEvent(name, list);
        }
    }
}
