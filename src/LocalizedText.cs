/*
 * Each time the object is enabled, the Text component's string is fetched from the localization
 * manager by textID. The color may then be drawn at random from the gradient, "XXX" is replaced by
 * the XXX field, and the text may be uppercased.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class LocalizedText : MonoBehaviour
{
    [SerializeField]
    private string textID;
    [SerializeField]
    private string XXX;
    [SerializeField]
    private bool capitalized; // 대문자
    [SerializeField]
    private bool randomColor; // 랜덤 컬러
    [SerializeField]
    private Gradient colorRange; // 그레디언트 그라디언트 레인지


    void OnEnable()
    {
        UpdateText();
    }

    public void UpdateText()
    {
        GetComponent<Text>().text = LanguageLocalizationManager.GetInstance().GetString(textID);
        if (randomColor) // 랜덤 컬러면
        {
            GetComponent<Text>().color = colorRange.Evaluate(Random.Range(0f, 1f));
        }

        if (XXX != string.Empty)  // XXX가 공백이 아니면
        {
            GetComponent<Text>().text = GetComponent<Text>().text.Replace("XXX", XXX);
        }

        // This runs last, so a value substituted for "XXX" is uppercased as well.
        if (capitalized) // 대문자면
        {
            GetComponent<Text>().text = GetComponent<Text>().text.ToUpper();
        }
    }
}
