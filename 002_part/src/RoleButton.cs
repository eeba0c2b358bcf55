using UnityEngine;

/// <summary>
/// 选择界面按钮
/// </summary>
public class RoleButton : MonoBehaviour
{
   private RoleShopNew mRoleShop;
   /// <summary>
   /// 炮塔Id
   /// </summary>
   public int cannonId;
   /// <summary>
   /// 锁对象
   /// </summary>
   GameObject lockObj;
   /// <summary>
   /// 原始位置
   /// </summary>
   Vector3 oriPostion;
   /// <summary>
   /// 是否已初始化
   /// </summary>
   bool isInited = false;

   /// <summary>
   /// Start
   /// </summary>
   void Start ()
   {
      // The guard keeps the two Messenger listeners from being added twice. OnDestroy removes each
      // of them once.
      if (!isInited)
      {
         mRoleShop = GameObject.Find("Shop").transform.Find("RoleShopNew").GetComponent<RoleShopNew>();
         // 赋值锁对象
         lockObj = transform.Find("Lock").gameObject;
         // 赋值原点
         oriPostion = transform.localPosition;
         // 监听炮塔选择
         Messenger<int>.AddListener("CannonSelected", CannonSelected);
         // 添加解锁炮塔回调
         Messenger.AddListener("OnCannonUnlocked", CheckLock);
         isInited = true;
      }
   }

   /// <summary>
   /// 检查锁
   /// </summary>
   void CheckLock()
   {
      // The lock is hidden only when the player owns this cannon.
      if (Player.Instance.GetPlayerCannon(cannonId) != null)
      {
         lockObj.SetActive(false);
      }
      else
      {
         lockObj.SetActive(true);
      }
   }

   /// <summary>
   /// Raises the destroy event.
   /// </summary>
   void OnDestroy()
   {
      Messenger<int>.RemoveListener("CannonSelected", CannonSelected);
      Messenger.RemoveListener("OnCannonUnlocked", CheckLock);
   }

   /// <summary>
   /// 炮塔选择回调
   /// </summary>
   /// <param name="id"> 炮塔ID </param>
   void CannonSelected(int id)
   {
      if (id == cannonId)
      {

         // The selected button sits 30 units above its stored original position. Every other
         // button returns to that position, so only one button stays raised.
         transform.localPosition = oriPostion + Vector3.up * 30f;
      }
      else
      {
         transform.localPosition = oriPostion;
      }
   }

   /// <summary>
   /// 炮塔点击回调
   /// </summary>
   public void OnClick()
   {
      Cannon tmpCannon = null;
      // The loop does not stop at the first match, so the last cannon with this Id wins. If none
      // matches, tmpCannon stays null.
      foreach (Cannon cannon in ResourcesMgr.Instance.CannonList)   //遍历炮塔集合
      {
         if (cannon.Id == cannonId)
         {
            tmpCannon = cannon;
         }
      }
      if (tmpCannon.IsShow)
      {
         mRoleShop.OnRefresh(tmpCannon);
      }
      else
      {
         Messenger<string>.Broadcast("ShowDialog", "炮塔尚未开放，敬请期待哦!");
      }
   }

   /// <summary>
   /// Update is called once per frame
   /// </summary>
   void Update ()
   {
	
	}
}
