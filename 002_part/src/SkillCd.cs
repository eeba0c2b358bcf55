/*
 * Shows a cooldown overlay. OnCd starts a timer and reveals the sprite. Update shrinks the fill
 * from 1 to 0 over the given time, then hides the sprite and clears the flag that IsCD reports.
 */
using UnityEngine;

public class SkillCd : MonoBehaviour
{
    public UISprite sprite;
    private GameObject button;
    private bool cd = false;
    private float cdTime = 0;
    private float nowTime = 0;
	// Use this for initialization
	void Start ()
    {
        sprite.gameObject.SetActive(false);
	}

    public bool IsCD()
    {
        return cd;
    }

    public void OnCd(float time)
    {
        cdTime = time;
        nowTime = 0;
        cd = true;
        sprite.gameObject.SetActive(true);
    }
	
	// Update is called once per frame
	void Update ()
    {
        
        if (cd)
        {
            nowTime += Time.deltaTime;
            // With a cdTime of 4, one second in gives a fill of 0.75.
            sprite.fillAmount = 1 - nowTime / cdTime;
            if (sprite.fillAmount <= 0)
            {
                cd = false;
                sprite.fillAmount = 0;
                nowTime = 0;
                sprite.gameObject.SetActive(false);
            }
        }
	}
}
