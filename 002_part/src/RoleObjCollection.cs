/*
 * Manages one role shop page of three RoleObj slots. Refresh fills the slots for a page number and
 * hides the unused ones, while Show and Hide slide the slots in from, or out to, the left of the
 * screen one after another through timed Invoke calls. The shared invokeIndex counter picks which
 * slot each scheduled ShowRole or HideRole call moves, so Show and Hide reset it before
 * scheduling.
 */
using UnityEngine;

public class RoleObjCollection : MonoBehaviour
{
   private RoleObj[] roleObjs;
   private bool isInit;
   private int id;
   private RoleShop roleShop;

   /// <summary>
   /// Start
   /// </summary>
   void Start ()
   {
      if (!isInit)
      {
         roleObjs = gameObject.GetComponentsInChildren<RoleObj>();
         roleShop = GameObject.Find("/UIRoot/Camera").transform.Find("Panel/CenterAnchor/Shop/RoleShop").GetComponent<RoleShop>();
         // With three child slots, these swaps leave the array in ascending order of object name.
         for (int i = 0; i <= roleObjs.Length - 2; i++)
         {
            for (int j = 1; j <= roleObjs.Length - 1; j++)
            {
               if (string.Compare(roleObjs[i].name, roleObjs[j].name) > 0)
               {
                  RoleObj temp = roleObjs[i];
                  roleObjs[i] = roleObjs[j];
                  roleObjs[j] = temp;
               }
            }
         }
         isInit = true;
      }
   }

   /// <summary>
   /// Update is called once per frame
   /// </summary>
   void Update ()
   {
	
	}

   public void Refresh(int id)
   {
      this.id = id;
      if (!isInit)
      {
         Start();
      }

      int count = ResourcesMgr.Instance.ShowCannonList.Count;
      int k = 0;
      // Page id covers orders id*3+1 to id*3+3; each is looked up by Order in the visible cannon
      // list and drawn into slot i % 3. With 7 visible cannons, page 2 fills only slot 0 from
      // order 7, and k ends at 1.
      for (int i = id * 3, j = 0; i < count && j < 3; i++, j++)
      {
         Cannon cannon = null;
         foreach (Cannon tmpCannon in ResourcesMgr.Instance.ShowCannonList)
         {
            if (tmpCannon.Order == i+1)
            {
               cannon = tmpCannon;
               break;
            }
         }
         
         if(cannon == null){
            roleObjs[i % 3].gameObject.SetActive(false);
         }else{
            roleObjs[i % 3].Refresh(cannon);
         }
         k++;
      }

      //设置不足三个的对象为不活跃状态
      if (k < 3)
      {
         // k counts the slots whose Order is at most the number of visible cannons. Slots k to 2
         // are hidden, so with k = 2 only slot 2 is hidden.
         for (int i = 2; i >= k; i--)
         {
            roleObjs[i].gameObject.SetActive(false);
         }
      }
   }

   public RoleObj GetRoleObj(int index)
   {
      return roleObjs[index];
   }

   public RoleObj[] GetRoleObjs()
   {
      return roleObjs;
   }

   int invokeIndex = 0;
   public void Show()
   {
      for (int i = 0; i < roleObjs.Length; i++)
      {
         Vector3 oriPosition = roleObjs[i].transform.localPosition;
         // Each slot starts deactivated and parked left of the screen at x = -Screen.width / 2 -
         // 500, using integer division: -1140 for a width of 1280.
         roleObjs[i].transform.localPosition = new Vector3(-Screen.width / 2 - 500, oriPosition.y, 0);
         roleObjs[i].gameObject.SetActive(false);
      }
      invokeIndex = 0;
      // Three calls 0.06 s apart each activate the next slot and tween it to x = 0 over 0.25 s.
      Invoke("ShowRole", 0.06f);
      Invoke("ShowRole", 0.12f);
      Invoke("ShowRole", 0.18f);
   }

   public void Hide()
   {
      invokeIndex = 0;
      // One slot starts its 0.1 s slide-out at once and the next two follow 0.05 s apart; the shop
      // is deactivated at 0.2 s, when the last tween is due to end.
      HideRole();
      Invoke("HideRole", 0.05f);
      Invoke("HideRole", 0.1f);
      Invoke("InvokeCloseRoleShop", 0.2f);
   }

   void ShowRole()
   {
      roleObjs[invokeIndex].gameObject.SetActive(true);
      RoleObj roleObj = roleObjs[invokeIndex % roleObjs.Length];
      Vector3 oriPosition = roleObj.transform.localPosition;
      TweenUtil.AddTweenPosition(roleObj.gameObject, new Vector3(-Screen.width / 2 - 500, oriPosition.y, 0), new Vector3(0, oriPosition.y, 0), 0.25f, null);
      invokeIndex++;
   }

   void HideRole()
   {
      RoleObj roleObj = roleObjs[invokeIndex % roleObjs.Length];
      Vector3 oriPosition = roleObj.transform.localPosition;
      TweenUtil.AddTweenPosition(roleObj.gameObject, new Vector3(oriPosition.x, oriPosition.y, 0), new Vector3(-Screen.width / 2 - 500, oriPosition.y, 0), 0.1f, null);
      invokeIndex++;
   }

   void InvokeCloseRoleShop()
   {
      roleShop.gameObject.SetActive(false);
   }
}
