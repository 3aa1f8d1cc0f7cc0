/*
 * Shows a level's six target tests and marks each test as passed or failed while the simulation
 * runs. SetLevel hides every indicator, then lights each row's colour indicators from the matching
 * rule of the level. Every frame, Update compares GameController.ActualRules with the level's
 * rules row by row. For each row that has a result it shows the correct or the wrong marker. The
 * arrays are indexed 0–5, so each must hold at least six entries.
 */
using UnityEngine;

public class DebugPanel : MonoBehaviour
{
    public GameObject[] correctTests;
    public GameObject[] wrongTests;

    public GameObject[] line1;
    public GameObject[] line2;
    public GameObject[] line3;
    public GameObject[] line4;
    public GameObject[] line5;
    public GameObject[] line6;

    private const int linesNubmer = 6;
    private Level level;

    /// <summary>
    /// A row shows neither marker until the simulation has produced a result for it, because c must
    /// be below ActualRules.Count.
    /// </summary>
    private void Update()
    {
        for (int c = 0; c < linesNubmer; c++)
        {
            correctTests[c].gameObject.SetActive(level != null && Singleton<GameController>.Instance.ActualRules != null && 
                c < Singleton<GameController>.Instance.ActualRules.Count &&
                Singleton<GameController>.Instance.ActualRules[c].Check(level.rules[c]));

            wrongTests[c].gameObject.SetActive(level != null && Singleton<GameController>.Instance.ActualRules != null &&
                c < Singleton<GameController>.Instance.ActualRules.Count &&
                !Singleton<GameController>.Instance.ActualRules[c].Check(level.rules[c]));
        }
    }

    /// <summary>
    /// The six line arrays map one to one onto level.rules[0] through level.rules[5].
    /// </summary>
    public void SetLevel(Level level)
    {
        this.level = level;
        HideAll();
        FillLine(line1, level.rules[0]);
        FillLine(line2, level.rules[1]);
        FillLine(line3, level.rules[2]);
        FillLine(line4, level.rules[3]);
        FillLine(line5, level.rules[4]);
        FillLine(line6, level.rules[5]);
    }

    public void HideAll()
    {
        for (int i = 0; i < linesNubmer; i++)
        {
            correctTests[i].gameObject.SetActive(false);

            wrongTests[i].gameObject.SetActive(false);

            line1[i].gameObject.SetActive(false);
            line2[i].gameObject.SetActive(false);
            line3[i].gameObject.SetActive(false);
            line4[i].gameObject.SetActive(false);
            line5[i].gameObject.SetActive(false);
            line6[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Each colour has two indicators: red = 1 lights only line[0], and red = 2 lights both. Counts
    /// above 2 look the same as 2.
    /// </summary>
    private void FillLine(GameObject[] line, Rule rule)
    {
        line[0].gameObject.SetActive(rule.red > 0);
        line[1].gameObject.SetActive(rule.red > 1);
        line[2].gameObject.SetActive(rule.green > 0);
        line[3].gameObject.SetActive(rule.green > 1);
        line[4].gameObject.SetActive(rule.blue > 0);
        line[5].gameObject.SetActive(rule.blue > 1);
    }
}
