/*
 * Shows the player's star total against the most stars reachable so far, at three per stage:
 * (MaxChapterId - 1) * 3 + (MaxStageId + 1) * 3, so chapter 2 with MaxStageId 4 gives 3 + 15 = 18.
 */
using UnityEngine;

public class ChapterStar : MonoBehaviour {

    private int maxLevel = 1;
    public UILabel label;


    void Start() {
       Refresh();
    }

    public void Refresh() {
        int maxChapterId = Player.Instance.MaxChapterId;
        label.text = Player.Instance.GetTotalStar() + "/" + ((maxChapterId - 1) * 3 + (Player.Instance.MaxStageId + 1) * 3);
    }
}
