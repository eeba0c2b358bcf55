/*
 * Runs the cannon selection dialog as a horizontally scrolling set of pages with three cannons per
 * page. Start builds one RoleObjCollection page per group of three visible cannons by cloning a
 * template into an NGUI grid. It then hides the dialog until Open shows it and animates the first
 * page in. The shared ChoiceOrderId tracks which cannon order shows the selection frame, and
 * Refresh, which the RefreshRoleShop message also triggers, redraws every page. OnTap routes each
 * tap either to a slot chosen by screen height or to paging left or right.
 */
using UnityEngine;

public class RoleShop : BaseDialog
{
   private RoleObjCollection initRoleObjCollection;
   private RoleObjCollection[] roleObjCollections;
   private int choiceOrderId;
   UICenterOnChild centerOnChild;
   UIScrollView scrollView;
   UIButton leftButton;
   UIButton rightButton;
   private ScreenRaycaster screenRaycaster;
   private bool isInit = false;

   void Awake()
   {
      Messenger.AddListener("RefreshRoleShop", Refresh);
   }

   void OnDestroy()
   {
      Messenger.RemoveListener("RefreshRoleShop", Refresh);
   }

   /// <summary>
   /// Start
   /// </summary>
   void Start ()
   {
      if (!isInit)
      {
         isInit = true;
         initRoleObjCollection = transform.Find("RoleObjCollection").GetComponent<RoleObjCollection>();
         centerOnChild = transform.Find("RoleObjMgr/Grid").GetComponent<UICenterOnChild>();
         scrollView = transform.Find("RoleObjMgr").GetComponent<UIScrollView>();
         leftButton = transform.Find("Keys/LeftButton").GetComponent<UIButton>();
         rightButton = transform.Find("Keys/RightButton").GetComponent<UIButton>();

         int count = ResourcesMgr.Instance.ShowCannonList.Count;
         // The page count is the cannon count divided by three, rounded up: 7 cannons give 3 pages
         // and 6 give 2.
         int cannonGroupCount = count % 3 != 0 ? count / 3 + 1 : count / 3;
         roleObjCollections = new RoleObjCollection[cannonGroupCount];
         // Pages are cloned from the last to the first. Each is named RoleObjCollection plus its
         // 1-based number, which onFinished and OnTap match on, and is filled for its page index.
         for (int j = cannonGroupCount - 1; j >= 0; j--)
         {

            GameObject go = Instantiate(initRoleObjCollection.gameObject) as GameObject;
            go.SetActive(true);
            go.transform.parent = centerOnChild.transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            roleObjCollections[j] = go.GetComponent<RoleObjCollection>();
            roleObjCollections[j].name = "RoleObjCollection" + (j + 1);
            roleObjCollections[j].Refresh(j);
            // Flags the grid to lay out its children again on its next update, so the new page
            // gets a position.
            centerOnChild.GetComponent<UIGrid>().repositionNow = true;
         }
         initRoleObjCollection.gameObject.SetActive(false);
         // After centering ends, the arrows are set from the centered page's name: no left arrow
         // on the first page, no right arrow on the last, and both in between. With one page they
         // are left as they are.
         centerOnChild.onFinished = () =>
         {

            GameObject centeredObject = centerOnChild.centeredObject;
            if (centeredObject != null && roleObjCollections.Length > 1)
            {
               if (centeredObject.name.Equals("RoleObjCollection1"))
               {
                  leftButton.gameObject.SetActive(false);
                  rightButton.gameObject.SetActive(true);
               }
               else if (centeredObject.name.Equals("RoleObjCollection" + roleObjCollections.Length))
               {
                  leftButton.gameObject.SetActive(true);
                  rightButton.gameObject.SetActive(false);
               }
               else
               {
                  leftButton.gameObject.SetActive(true);
                  rightButton.gameObject.SetActive(true);
               }
            }
         }
         ;
         centerOnChild.Recenter();
         screenRaycaster = transform.GetComponent<ScreenRaycaster>();
         // The raycaster is given the UI camera, which tap selection is resolved against.
         screenRaycaster.Cameras = new Camera[1] { GameObject.Find("/UIRoot/Camera").GetComponent<Camera>() };

         if (roleObjCollections.Length > 1)
         {
            leftButton.gameObject.SetActive(false);
            rightButton.gameObject.SetActive(true);
         }
         else
         {
            leftButton.gameObject.SetActive(false);
            rightButton.gameObject.SetActive(false);
         }
         Refresh();
         // Start leaves the dialog inactive, which is why Open activates it again after calling
         // Start.
         gameObject.SetActive(false);
         SoundMgr.Instance.LoadSound("选择关卡");
      }
      
   }

   /// <summary>
   /// Update is called once per frame
   /// </summary>
   void Update ()
   {
	}

   public void Close()
   {
      // Hide on the centered page also deactivates the dialog once its slide-out ends.
      centerOnChild.centeredObject.GetComponent<RoleObjCollection>().Hide();
      LevelChooseController.RemoveForbitDic(this.ToString());
      RemoveFromBaseDialogMgr();
   }

   public void Open()
   {
      LevelChooseController.PutForbitDic(this.ToString(), 1);
      gameObject.SetActive(true);
      if (!isInit)
      {
         Start();
         gameObject.SetActive(true);
      }
      if (roleObjCollections.Length > 1)
      {
         scrollView.SetDragAmount(0, 0, false);
         centerOnChild.Recenter();
         ShowClickButton(0);
      }
      // Pages after the first may still hold slots that an earlier Close slid off-screen, so their
      // slots are put back at x = 0; Show places the first page.
      for (int i = 1; i < roleObjCollections.Length; i++)
      {
         for (int j = 0; j < roleObjCollections[i].GetRoleObjs().Length; j++)
         {
            Vector3 oriPosition = roleObjCollections[i].GetRoleObj(j).gameObject.transform.localPosition;
            roleObjCollections[i].GetRoleObj(j).gameObject.transform.localPosition = new Vector3(0, oriPosition.y, 0);
         }
      }
      roleObjCollections[0].Show();
      PutToBaseDialogMgr();
   }

   public int ChoiceOrderId
   {
      get
      {
         return choiceOrderId;
      }
      set
      {
         choiceOrderId = value;
      }
   }

   public RoleObj GetRoleObject(int index)
   {
      // Maps a 1-based cannon order to a page and slot: order 5 gives page 1, slot 1.
      return roleObjCollections[(index - 1) / 3].GetRoleObj((index - 1) % 3);
   }

   public void Refresh()
   {
      // Clearing the selection first keeps RoleObj.Refresh from redrawing an old slot; the slot of
      // the current cannon sets it again.
      choiceOrderId = 0;
      for (int i = 0; i < roleObjCollections.Length; i++)
      {
         roleObjCollections[i].Refresh(i);
      }
   }

   private void ShowClickButton(int i)
   {
      if (i > 0)
      {
         leftButton.gameObject.SetActive(true);
      }
      else
      {
         leftButton.gameObject.SetActive(false);
      }
      if (i < roleObjCollections.Length - 1)
      {
         rightButton.gameObject.SetActive(true);
      }
      else
      {
         rightButton.gameObject.SetActive(false);
      }
   }

   public void LeftClick()
   {
      RoleObjCollection roleObjCollection = centerOnChild.centeredObject.GetComponent<RoleObjCollection>();
      int index = 0;
      //遍历对象列表
      for (int i = 0; i < roleObjCollections.Length; i++)
      {
         if (roleObjCollection == roleObjCollections[i])
         {
            index = i;
         }
      }
      // The drag amount is the target page divided by the last page index, with the divisor
      // floored at 1 so one page does not divide by zero: with 4 pages, moving right from page 1
      // gives 2/3.
      int coll = roleObjCollections.Length - 1;
      coll = coll <= 0 ? 1 : coll;
      scrollView.SetDragAmount((index - 1) / (float)coll, 1, false);
      centerOnChild.Recenter();
      ShowClickButton(index - 1);
   }

   public void RightClick()
   {
      RoleObjCollection roleObjCollection = centerOnChild.centeredObject.GetComponent<RoleObjCollection>();
      int index = 0;
      //遍历对象列表
      for (int i = 0; i < roleObjCollections.Length; i++)
      {
         if (roleObjCollection == roleObjCollections[i])
         {
            index = i;
         }
      }
      int coll = roleObjCollections.Length - 1;
      coll = coll <= 0 ? 1 : coll;
      scrollView.SetDragAmount((index + 1) / (float)coll, 1, false);
      centerOnChild.Recenter();
      ShowClickButton(index + 1);
   }

   void OnTap(TapGesture e)
   {
      if (e.Selection != null)
      {
         string objName = e.Selection.name;
         if (objName.Contains("RoleObjCollection"))
         {
            float chooseY = e.Position.y;
            // A tap on a page picks a slot by height from the screen centre, using a band of (212
            // + 35) * Screen.height / 960 pixels in integer math. At a height of 960 the band is
            // 247 and its half is 123: a tap whose y is 220 above the centre picks slot 0, one at
            // the centre picks slot 1, and one 280 below picks slot 2. A tap exactly 123 above
            // falls to slot 2.
            int buyButtonHeight = 212 * Screen.height / 960;
            float halfHeight = chooseY - Screen.height / 2;
            buyButtonHeight += 35 * Screen.height / 960;
            RoleObjCollection rObjC = centerOnChild.centeredObject.GetComponent<RoleObjCollection>();
            if (halfHeight > buyButtonHeight / 2)
            {
               if (rObjC.GetRoleObj(0).Cannon != null)
               {
                  rObjC.GetRoleObj(0).Select();
                  SoundMgr.Instance.PlaySound("选择关卡", false);
               }
            }
            else if (halfHeight < buyButtonHeight / 2 && halfHeight > -buyButtonHeight / 2)
            {
               if (rObjC.GetRoleObj(1).Cannon != null)
               {
                  rObjC.GetRoleObj(1).Select();
                  SoundMgr.Instance.PlaySound("选择关卡", false);
               }
            }
            else
            {
               if (rObjC.GetRoleObj(2).Cannon != null)
               {
                  rObjC.GetRoleObj(2).Select();
                  SoundMgr.Instance.PlaySound("选择关卡", false);
               }
            }
         }
         else if (objName.Contains("LeftButton"))
         {
            LeftClick();
         }
         else if (objName.Contains("RightButton"))
         {
            RightClick();
         }
      }
   }
}
