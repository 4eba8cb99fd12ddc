using UnityEngine;

public class GamePlayController : MonoBehaviour
{
    public GameObject[] Enemies;
    public GameObject LevelCompletePanel;

    /// <summary>
    /// Each enemy calls this once it has hidden itself; the level is complete when none is active.
    /// </summary>
    public void CheckWin(){
        foreach (GameObject enemy in Enemies){
            if (enemy.activeSelf){
                return;
            }
        }
        LevelCompletePanel.SetActive(true);
    }
}
