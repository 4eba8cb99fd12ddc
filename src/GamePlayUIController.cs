using UnityEngine;

public class GamePlayUIController : MonoBehaviour
{
    // Set while the player rides the bike or the jeep.
    public static bool isCarSelected;
    public GameObject[] PlayerControls;
    public GameObject[] CarControls;

    public void HideControls(){
        SetControls(PlayerControls, false);
        SetControls(CarControls, false);
    }

    /// <summary>
    /// Shows the vehicle's controls while one is mounted, the on-foot ones otherwise.
    /// </summary>
    public void ShowControls(){
        SetControls(PlayerControls, !isCarSelected);
        SetControls(CarControls, isCarSelected);
    }

    void SetControls(GameObject[] controls, bool show){
        foreach (GameObject control in controls){
            control.SetActive(show);
        }
    }
}
