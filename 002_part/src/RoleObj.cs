/*
 * Shows one cannon in a role shop slot: its sprite, name, skill icon and aim value, whether it is
 * the current cannon, and a price button when the player does not own it. Refresh(cannon) fills
 * the view and, through the shared RoleShop.ChoiceOrderId, redraws the slot that held the
 * selection frame before. Select either makes an owned cannon current or starts a purchase with
 * the goods that RefreshPriceObj found, so Refresh must run before Select for an unowned cannon.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoleObj : MonoBehaviour
{
   private Cannon cannon;
   private Goods goods;
   private UISprite cannonSprite;
   private UILabel nameLabel;
   private UILabel skillDescriptionLabel;
   private UIProgressBar progressBar;
   private UISprite skillSprite;
   private UILabel scrollbarValueLabel;
   private UILabel priceLabel;
   private GameObject priceObj;
   private GameObject choiceFrameObj;
   private GameObject goldObj;
   private GameObject cashObj;
   private GameObject lockObj;
   private bool isInited = false;
   private GoldShop goldShop;
   private RoleShop roleShop;
   /// <summary>
   /// Start
   /// </summary>
   void Start ()
   {
      if (!isInited)
      {
         cannonSprite = transform.Find("CannonSprite").GetComponent<UISprite>();
         nameLabel = transform.Find("NameLabel").GetComponent<UILabel>();
         lockObj = transform.Find("Lock").gameObject;
         skillDescriptionLabel = transform.Find("Skill/Label").GetComponent<UILabel>();
         skillSprite = transform.Find("Skill/Sprite").GetComponent<UISprite>();
         progressBar = transform.Find("Progress Bar").GetComponent<UIProgressBar>();
         scrollbarValueLabel = progressBar.transform.Find("Label").GetComponent<UILabel>();
         choiceFrameObj = transform.Find("Background/ChoiceFrame").gameObject;
         priceObj = transform.Find("Button").gameObject;
         priceLabel = priceObj.transform.Find("PriceLabel").GetComponent<UILabel>();
         goldObj = priceObj.transform.Find("GoldSprite").gameObject;
         cashObj = priceObj.transform.Find("CashSprite").gameObject;
         goldShop = GameObject.Find("/UIRoot/Camera").transform.Find("Panel/CenterAnchor/Shop/GoldShop").GetComponent<GoldShop>();
         roleShop = GameObject.Find("/UIRoot/Camera").transform.Find("Panel/CenterAnchor/Shop/RoleShop").GetComponent<RoleShop>();
         isInited = true;
      }
   }

   /// <summary>
   /// Update is called once per frame
   /// </summary>
   void Update ()
   {
	
	}

   /// <summary>
   /// Takes the first goods whose item type is Cannon and whose item points to this cannon. It
   /// shows the cash or gold icon for that goods' payment type and its price, and keeps the goods
   /// for Select. If nothing matches, the button is still shown with whatever goods and price it
   /// held before.
   /// </summary>
   private void RefreshPriceObj(Cannon cannon)
   {
      foreach (Goods tmpGoods in ResourcesMgr.Instance.GoodsList)
      {
         if (tmpGoods.ItemType == ItemType.Cannon && ResourcesMgr.Instance.GetItem(tmpGoods.ItemId).CannonId == cannon.Id)
         {
            if (tmpGoods.PaymentType == PaymentType.Cash)
            {
               cashObj.SetActive(true);
               goldObj.SetActive(false);
            }
            else
            {
               cashObj.SetActive(false);
               goldObj.SetActive(true);
            }
            goods = tmpGoods;
            priceLabel.text = tmpGoods.Price.ToString();
            break;
         }
      }
      priceObj.SetActive(true);
   }

   public void Refresh()
   {
      if (cannon != null)
      {
         Refresh(cannon);
      }
   }

   public void Refresh(Cannon cannon)
   {
      this.cannon = cannon;
      if (!isInited)
      {
         // Refresh can arrive before Unity calls Start, as when RoleShop refreshes freshly cloned
         // pages, so the lookups run here first; isInited keeps them from running twice.
         Start();
      }

      cannonSprite.spriteName = cannon.Img;
      nameLabel.text = cannon.Name;
      skillDescriptionLabel.text = cannon.Description;

      // Only the first entry enumerated from the level-1 skill table is checked, because the loop
      // always breaks after it; when that key is the aim tool, the skill icon is left as it was.
      Dictionary<int, float> skillValues = cannon.GetCannonLevels()[1].GetSkillValueDic();
      foreach (KeyValuePair<int, float> skillValue in skillValues)
      {
         if (skillValue.Key != (int)PlayerTool.PlayerToolID.AIM)
         {
            skillSprite.spriteName = "skill" + skillValue.Key;
         }
         break;
      }

      // The aim value is shown as a percentage and scaled by 5 for the bar, so the bar is full at
      // 0.2: 0.12 gives "12%" and a bar at 0.6. A table without the aim key makes the dictionary
      // indexer throw.
      float aimPercent = skillValues[(int)PlayerTool.PlayerToolID.AIM];
      scrollbarValueLabel.text = (aimPercent * 100).ToString() + "%";
      progressBar.value = aimPercent * 5;

      if (Player.Instance.CurCannonId == cannon.Id)
      {
         choiceFrameObj.SetActive(true);
         // When another slot still holds the selection, it is refreshed so its frame turns off,
         // and then this cannon's order becomes the selection.
         if (roleShop.ChoiceOrderId != 0 && roleShop.ChoiceOrderId != cannon.Order)
         {
            roleShop.GetRoleObject(roleShop.ChoiceOrderId).Refresh();
         }
         roleShop.ChoiceOrderId = cannon.Order;
      }
      else
      {
         choiceFrameObj.SetActive(false);
      }

      if (Player.Instance.GetPlayerCannon(cannon.Id) != null)
      {
         priceObj.SetActive(false);
         if (lockObj != null)
         {
            lockObj.SetActive(false);
         }
      }
      else
      {
         RefreshPriceObj(cannon);
      }
   }

   public void Select()
   {
      if (Player.Instance.GetPlayerCannon(cannon.Id) != null)
      {
         Player.Instance.CurCannonId = cannon.Id;
         Refresh();
         roleShop.ChoiceOrderId = cannon.Order;
         GameObject.Find("/UIRoot/Camera/Panel/BRAnchor/RoleShopButton/Background").GetComponent<UISprite>().spriteName = "btn_cannon_" + Player.Instance.CurCannonId;
         GameObject.Find("UIRoot/LevelChooseMap/LevelChooseController/Buttons/UI/HeadSprite/headSprite").GetComponent<UISprite>().spriteName = "btn_cannon_" + Player.Instance.CurCannonId;
      }
      else
      {
         // A ResponseException from either payment path closes this shop and opens the gold shop
         // instead. The gold path sets the current cannon and refreshes all pages only if BuyGoods
         // returns.
         try
         {
            Player player = Player.Instance;
            PlayerDAO playerDAO = player.GetPlayerDao();
            if (goods.PaymentType == PaymentType.Cash)
            {

               PlatformPay.INSTANCE.Pay(goods);

            }
            else
            {
               playerDAO.BuyGoods(player, goods);
               player.CurCannonId = cannon.Id;
               roleShop.Refresh();
            }
         }
         catch (ResponseException)
         {
            roleShop.gameObject.SetActive(false);
            goldShop.Open();
         }
      }
   }

   public Cannon Cannon
   {
      get
      {
         return cannon;
      }
   }
}
