/*
 * Runs recharging. Open creates a recharge request and loads the UIRechargeRoot view, and
 * TryPurchase pays the request once its status allows. The static CheckRechargeNeeded, also called
 * by FastBuyController, prompts the player when R falls short, and confirming that prompt opens
 * the recharge view through OnConfirm. GetRechargeHint builds the hint text from
 * RechargeHintConfig and a recharge activity.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Metadata;
using App;
using App.Avatars;

namespace Chat
{
    public class RechargeController : Data.UIControllerBase
    {
        UIRechargeRoot m_UIRechargeRoot;
        Inventory.RechargeRequest rechargeInfo;

        public RechargeController(string name)
            : base(name)
        {
        }

        public override IEnumerator LoadView()
        {
            return null;
        }

        public void ClearRechargeRequest()
        {
            if (rechargeInfo != null)
            {
                rechargeInfo = null;
            }
        }

        public void Open()
        {
            // The request read later by TryPurchase; TryPurchase needs Open to have run first.
            rechargeInfo = Inventory.ShopUtility.OpenRecharge(0, 0);
            UIComponentLoader.GetInstance().Load(typeof(UIRechargeRoot), OnFinishShow);
        }

        public static bool CheckRechargeNeeded(int moneyNeed, bool includeBinding)
        {
            // Example with R = 50 and binding = 30. If 70 is needed and includeBinding is false,
            // 50 < 70, so the popup shows 70 and a balance of 50. If includeBinding is true, 80
            // covers 70 and nothing is shown; if 100 is needed, the popup shows 100 - 30 = 70.
            if (LocalPlayer.GetInstance().GetMoneyR() + (includeBinding ? LocalPlayer.GetInstance().GetMoneyBinding() : 0) < moneyNeed
                && Config.Item<ShopWords>() != null)
            {
                string content = Config.Item<ShopWords>().ask_when_need_recharge;
                content = string.Format(content, moneyNeed - (includeBinding ? LocalPlayer.GetInstance().GetMoneyBinding() : 0), LocalPlayer.GetInstance().GetMoneyR());
                Popup popup = MessageBoxService.Show(content, Popup.PopupStyle.Info);
                popup.onConfirm = OnConfirm;
                return true;
            }
            return false;
        }

        public string GetRechargeHint()
        {
            RechargeHintConfig conf = Config.Item<RechargeHintConfig>();
            if (conf != null)
            {
                // When GetIsUiNavigating is false, the first-recharge hint is returned without
                // looking at the activity.
                if (!LocalPlayer.GetInstance().GetIsUiNavigating())
                {
                    return conf.first_recharge_hint;
                }

                Inventory.RechargeActivity act = Inventory.ActivityManager.GetInstance().GetActivityById(conf.not_first_hint_activity_id) as Inventory.RechargeActivity;
                if (act != null && ((Inventory.IActivityStatus)act).IsInTimeRange() && ((Inventory.IActivityStatus)act).IsVisible())
                {
                    // A negative tier, or an activity that is absent, out of its time range or
                    // hidden, gives an empty string.
                    int tier = act.h();
                    if (tier >= 0)
                    {
                        string[] texts = conf.not_first_hint;
                        // The tier is clamped to the last text, so with 3 texts, tier 5 uses
                        // texts[2].
                        int idx = UnityEngine.Mathf.Min(texts.Length - 1, tier);
                        // Both values are rounded up before insertion, so 12.3 is written as "13".
                        string hintText = texts[idx].Replace("%moneyleft%", UnityEngine.Mathf.Ceil((float)act.c(tier)).ToString());
                        hintText = hintText.Replace("%moneyall%", UnityEngine.Mathf.Ceil((float)act.b(tier)).ToString());
                        return hintText;
                    }
                }
            }

            return string.Empty;
        }

        public void SetRechargeRoot(UIRechargeRoot dialog)
        {
            m_UIRechargeRoot = dialog;
            // hasView follows whether a view is set.
            if (null == m_UIRechargeRoot)
            hasView = false;
            else
            hasView = true;
        }

        public void TryPurchase(int money)
        {
            // The payment step is handed to AsyncLoader.Load together with the condition that
            // rechargeInfo.d() equals RechargeStatus.b.
            AsyncLoader.Load(null, null, (object context) => rechargeInfo.d() == Inventory.RechargeRequest.RechargeStatus.b, (object context) =>
            {
                rechargeInfo.a(money);
                rechargeInfo.b(money);
                // A selected description in the view overrides the amount passed to b with its
                // fdf, and sets cha.
                if (m_UIRechargeRoot.CurrentDesc != null)
                {
                    rechargeInfo.b((int)m_UIRechargeRoot.CurrentDesc.fdf);
                    rechargeInfo.cha = m_UIRechargeRoot.CurrentDesc.a;
                }

                Inventory.ShopUtility.PayRecharge(rechargeInfo, rechargeInfo.cha);
                m_UIRechargeRoot.Show(false);
                return true;
            });
        }

        private void OnFinishShow(UnityEngine.Component obj)
        {
            m_UIRechargeRoot.Show(true);
        }

        /// <summary>
        /// Static so the static CheckRechargeNeeded can attach it to its popup; the controller is
        /// reached through the provider.
        /// </summary>
        private static void OnConfirm(CallbackUserdata dlg)
        {
            Data.UIControllerProvider.GetRechargeController().Open();
        }
    }
}
