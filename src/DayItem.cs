/*
 * Fills one day cell with D plus the passed day number and the value field, marking it done when
 * that day is before currentDay and selected when it equals currentDay.
 */
using UnityEngine;
using UnityEngine.UI;
public class DayItem : MonoBehaviour
{

    public GameObject doneView;
    public Text textDay;
    public Text textValue;
    public int dayIndex;
    public int value;
    public GameObject selected;
    public void Init(int dayIndex, int currentDay)
    {
        textDay.text = "D" + dayIndex.ToString();
        textValue.text = value.ToString();
        doneView.SetActive(dayIndex < currentDay);
        selected.SetActive(dayIndex == currentDay);
    }

}
