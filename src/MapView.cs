using UnityEngine;

public class MapView : MonoBehaviour
{
    public Camera mapCamera;
    public BuildingText buildingText;

    // The label stands over the current mine's building and names it as the missions do
    // ("the Gold Mine" reads "Gold Mine").
    void Start()
    {
        foreach (MineItem item in GetComponentsInChildren<MineItem>(true))
        {
            if (item.mineID == GameManager.CurrentMineIndex)
            {
                buildingText.Init(item.transform, Constant.mineTitle[item.mineID].Substring(4));
            }
        }
    }
}
