/*
 * Sets up one level-select button on tk2d sprites. Start locates and positions the child
 * animators, text and gold label once. SetUp draws the stars, frame, type icon and lock look, and
 * shows how much gold is still to earn. SetUp calls Start itself, so it can run before Unity
 * starts the object.
 */
using UnityEngine;

public class LevelButton : MonoBehaviour
{
    public tk2dSpriteAnimator myAnim;
    public StarShower myStar;
    public int NumStars;
    public tk2dTextMesh textMesh;
    GameObject goldObj;
    tk2dTextMesh goldTextMesh;
    private bool isInited;
	private tk2dSpriteAnimator stateAnim;
	private tk2dSpriteAnimator typeAnim;

    void Start()
    {
        if(!isInited){
            if (myAnim == null)
            {
                myAnim = this.gameObject.GetComponentInChildren<tk2dSpriteAnimator>();
            }
            else
            {
                // An assigned myAnim is repositioned; one found in the children keeps its own
                // position.
                myAnim.gameObject.transform.localPosition = new Vector3(0, -32, -22);
            }
            if(textMesh != null){
                textMesh.gameObject.transform.localPosition = new Vector3(-8.0f,-10.16f,-30f);         
            }
			
            if (myStar == null)
            {
                myStar = this.gameObject.GetComponentInChildren<StarShower>();
            }

            goldObj = transform.Find("Gold").gameObject;
            if(goldObj != null){
                goldTextMesh = goldObj.transform.Find("Label").GetComponent<tk2dTextMesh>();
            }

            if(stateAnim == null){
                stateAnim = transform.Find("StateAnim").GetComponent<tk2dSpriteAnimator>();
            }
			
			if(typeAnim == null){
                typeAnim = transform.Find("TypeAnim").GetComponent<tk2dSpriteAnimator>();
				typeAnim.gameObject.transform.localPosition = new Vector3(0, 32, -21);
				typeAnim.gameObject.SetActive(true);
            }

            isInited = true;
        }
    }

    /// <summary>
    /// num picks the star clip by name ("0" hides it), state picks the frame and type icon, and
    /// index is the stage id for gold lookup.
    /// </summary>
    public void SetUp(string anim, int num = 0,int index = 0,int state = 0)
    {
        if(!isInited){
            Start();
        }

        if (myAnim != null)
        {
            if (num == 0)
            {
                myAnim.gameObject.SetActive(false);
            }
            else
            {   
                myAnim.Play(num.ToString());
            }
        }

        if (myStar != null)
        {
            myStar.gameObject.SetActive(false);
            textMesh.gameObject.SetActive(true);
        }

		// Frame and type clips by state: 1 hides the type icon, and 2 to 5 play time, gold, boss
		// and flying-saucer icons. Other values leave the previous clips unchanged.
		switch(state){
			case 1:
				 stateAnim.Play("lan");
				 typeAnim.gameObject.SetActive(false);
				 break;
			case 2:
				 stateAnim.Play("lv");
				 typeAnim.Play("time");
				 break;
			case 3:
				 stateAnim.Play("lan");
				 typeAnim.Play("gold");
				 break;
			case 4:
				 stateAnim.Play("hong");
				 typeAnim.Play("boss");
				 break;
			case 5:
				 stateAnim.Play("lan");
				 typeAnim.Play("feidie");
				 break;
		}

        // Applied after the state switch, so a locked button is always grey with stars, type icon
        // and text hidden, whatever state was passed.
        if(anim == "lock"){
            stateAnim.Play("hui");
            myAnim.gameObject.SetActive(false);
			typeAnim.gameObject.SetActive(false);
            textMesh.gameObject.SetActive(false);
        }
        
        NumStars = num;
        
        // Shows the gold still to earn: a 100-gold stage where the player earned 30 shows 70, and
        // 120 earned shows 0. The label moves only for stages already played or the next stage to
        // play.
        GoldStage goldStage = ResourcesMgr.Instance.GetGoldStage(index);
        if(goldStage == null){
            goldObj.SetActive(false);
        }else{
            PlayerStage playerStage = Player.Instance.GetPlayerStage(index);
            int gold = 0;
            if(playerStage!=null || index == Player.Instance.MaxStageId+1){
                goldObj.transform.localPosition = new Vector3(3,-55,0);
                if(playerStage!=null){
                    gold = playerStage.Gold;
                }
            }
            int nowGold = Mathf.Max((goldStage.Gold - gold),0);
            goldTextMesh.text = nowGold.ToString();
            goldTextMesh.Commit();
        
        }
       
   }
        
    void Update() {
       
    }
}
