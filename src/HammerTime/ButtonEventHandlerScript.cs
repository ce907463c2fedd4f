/*
 * Lays out an upgrade shop button's four named child elements every frame in proportion to the
 * button's own rect, and fills them with the price, title and icon of the next upgrade for the
 * kind chosen through SetButtonType. Start looks up the children and the Game component once, and
 * Update then reads Game's current types, tiers, Score and TierIncrease each frame to price the
 * next purchase. The price text, rim and background turn green when Score covers the cost and red
 * otherwise. Until SetButtonType is called, the kind is BT_Hammer, because it is the enum's zero
 * value.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using HammerTime;

namespace HammerTime
{
    public class ButtonEventHandlerScript : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        /// <summary>
        /// Set true by OnPointerEnter and false by OnPointerExit; this class never reads it.
        /// </summary>
        public bool IsHoveredOver = false;
        private GameObject m_iconObj;
        private GameObject m_iconRimObj;
        private GameObject m_textObj;
        private GameObject m_textTitleObj;

        public Game Game;

        /// <summary>
        /// Recomputed at the start of every Update as a tenth of the button height, so this
        /// starting value never reaches the layout.
        /// </summary>
        float m_iconOffSet = 0.05f;        

        /// <summary>
        /// BT_Hammer is pinned to 0, so the others are 1, 2 and 3, and a freshly created button
        /// behaves as BT_Hammer.
        /// </summary>
        public enum ButtonTypes { BT_Hammer = 0, BT_Nail, BT_Wood, BT_Auto }
        private ButtonTypes m_currentButtonType;

        // Start is called before the first frame update
        void Start()
        {
            // The children must carry exactly these names; if Transform.Find returns null, reading
            // .gameObject throws here and Update can't run.
            m_iconObj = this.gameObject.transform.Find("IconImage").gameObject;
            m_iconRimObj = this.gameObject.transform.Find("IconImageRim").gameObject;
            m_textObj = this.gameObject.transform.Find("Text").gameObject;
            m_textTitleObj = this.gameObject.transform.Find("TitleText").gameObject;

            // Game must be found here because every Update case dereferences it; GameObject.Find
            // returns null when no active object has this name.
            GameObject l_game = GameObject.Find("WindowCanvas");
            Game = l_game.GetComponent<Game>();
        }

        /// <summary>
        /// Takes effect on the next Update, which rebuilds every label and icon from this value.
        /// </summary>
        public void SetButtonType(ButtonTypes type)
        {
            m_currentButtonType = type;
        }
        // Update is called once per frame
        void Update()
        {
            RectTransform l_iconRect = m_iconObj.GetComponent<RectTransform>();
            RectTransform l_rect = this.gameObject.GetComponent<RectTransform>();
            RectTransform l_iconRimRect = m_iconRimObj.GetComponent<RectTransform>();
            RectTransform l_textRect = m_textObj.GetComponent<RectTransform>();
            RectTransform l_textTitleRect = m_textTitleObj.GetComponent<RectTransform>();

            // All layout derives from this offset; for a 400 by 100 button it is 10.
            m_iconOffSet = l_rect.sizeDelta.y * 0.1f;

            // With offset 10 the icon moves 20 right and 20 down from the button's position and
            // becomes 60 square, one offset inside the rim below.
            l_iconRect.transform.position = new Vector3(m_iconOffSet * 2 + l_rect.position.x, l_rect.position.y - (m_iconOffSet * 2), 0);
            l_iconRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, l_rect.sizeDelta.y - (m_iconOffSet * 4));
            l_iconRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, l_rect.sizeDelta.y - (m_iconOffSet * 4));

            // The rim moves 10 right and down and becomes 80 square, leaving a frame of one offset
            // around the icon.
            l_iconRimRect.transform.position = new Vector3(m_iconOffSet + l_rect.position.x, l_rect.position.y - (m_iconOffSet), 0);
            l_iconRimRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, l_rect.sizeDelta.y - (m_iconOffSet * 2));
            l_iconRimRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, l_rect.sizeDelta.y - (m_iconOffSet * 2));
            
            // The title starts right of the rim, at offset plus rim width (90), spans the rest of
            // the width (400 - 90 = 310) and takes half the inner height ((100 - 20) / 2 = 40).
            l_textTitleRect.transform.position = new Vector3(m_iconOffSet + l_rect.position.x + l_iconRimRect.sizeDelta.x, l_rect.position.y - (m_iconOffSet), 0);
            l_textTitleRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, l_rect.sizeDelta.x - (l_iconRimRect.sizeDelta.x + m_iconOffSet));
            l_textTitleRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, (l_rect.sizeDelta.y - (m_iconOffSet * 2)) / 2);

            // The price text sits in the same column one half-height lower (10 + 40 = 50 down), so
            // title and price stack inside the rim's height.
            l_textRect.transform.position = new Vector3(m_iconOffSet + l_rect.position.x + l_iconRimRect.sizeDelta.x, l_rect.position.y - m_iconOffSet - ((l_rect.sizeDelta.y - (m_iconOffSet * 2)) / 2), 0);
            l_textRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, l_rect.sizeDelta.x - (l_iconRimRect.sizeDelta.x + m_iconOffSet));
            l_textRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, (l_rect.sizeDelta.y - (m_iconOffSet * 2)) / 2);

            // Each case prices the next purchase, formats it with "{0:n0}" (group separators, no
            // decimals), and compares it with Score to choose green or red.
            switch (m_currentButtonType) 
            {
                case ButtonTypes.BT_Nail:
                HammerTime.Helpers.NailTypes l_nextNailType = Helpers.NailTypes.NT_Steel;
                // The next nail type is the current one plus one, up to NT_Unobtanium. From there
                // it falls back to NT_Steel, while the tier check below handles the last type.
                if (Game.CurrentNailType < Helpers.NailTypes.NT_Unobtanium)
                {
                    l_nextNailType = Game.CurrentNailType + 1;
                }

                // On the last nail type the next purchase wraps to NT_Steel in the following tier,
                // so the tier is raised by one; for example NailTier 0 on NT_Unobtanium prices
                // tier 1 and titles it with "(I)".
                long l_currentTier = Game.NailTier;
                if (Game.CurrentNailType == HammerTime.Helpers.NailTypes.NT_Unobtanium) { l_currentTier++; }

                Helpers.NailData l_nailData = Helpers.GetNailData(l_nextNailType);
                // Cost is the tier-scaled base cost of the next nail plus NT_Unobtanium's upgrade
                // cost times tier times TierIncrease; at tier 0 that second term is zero.
                long l_nailCost = Game.GetTierIncreasedValue(l_nailData.UpgradeCost, l_currentTier) + (Helpers.GetNailData(Helpers.NailTypes.NT_Unobtanium).UpgradeCost * l_currentTier * Game.TierIncrease);

                string l_romanNail = "";
                // No suffix at tier 0, so first-tier titles show the plain display name.
                if (l_currentTier > 0) { l_romanNail = "(" + HammerTime.Helpers.ConvertLongToRoman(l_currentTier) + ")"; }
                m_textObj.GetComponent<Text>().text = "$ " + string.Format("{0:n0}", l_nailCost);
                m_textObj.GetComponent<Text>().color = (l_nailCost <= Game.Score ? new Color(0.33f, 1, 0.33f) : new Color(1, 0.33f, 0.33f));
                i_updateColor(l_nailCost <= Game.Score);

                m_textTitleObj.GetComponent<Text>().text = l_nailData.DisplayName + l_romanNail;
                // The sprite path comes from the nail data and is loaded from Resources on every
                // frame.
                m_iconObj.GetComponent<Image>().sprite = Resources.Load<Sprite>(l_nailData.PreviewImagePath);
                break;

                case ButtonTypes.BT_Hammer:
                HammerTime.Helpers.HammerTypes l_nextHammerType = Helpers.HammerTypes.HT_Steel;
                // Same rule as nails: the next hammer is the current one plus one while below
                // HT_Mjolnir. Otherwise it stays HT_Steel and the cost grows through the tier instead.
                if (Game.CurrentHammerType < Helpers.HammerTypes.HT_Mjolnir)
                {
                    l_nextHammerType = Game.CurrentHammerType + 1;
                }

                long l_hammerCurTier = Game.HammerTier;
                // Mirrors the nail rule: on HT_Mjolnir the price and suffix refer to the next
                // tier.
                if (Game.CurrentHammerType == HammerTime.Helpers.HammerTypes.HT_Mjolnir) { l_hammerCurTier++; }
                string l_hammerRomanString = "";
                if (l_hammerCurTier > 0) { l_hammerRomanString = "(" + HammerTime.Helpers.ConvertLongToRoman(l_hammerCurTier) + ")"; }

                Helpers.HammerData l_hammerData = Helpers.GetHammerData(l_nextHammerType);
                // Same formula as nails, with HT_Mjolnir's upgrade cost as the per-tier surcharge.
                long l_hammerCost = Game.GetTierIncreasedValue(l_hammerData.UpgradeCost, l_hammerCurTier) +
                    (Helpers.GetHammerData(Helpers.HammerTypes.HT_Mjolnir).UpgradeCost * l_hammerCurTier * Game.TierIncrease);

                m_textObj.GetComponent<Text>().text = "$ " + string.Format("{0:n0}", l_hammerCost);
                m_textObj.GetComponent<Text>().color = (l_hammerCost <= Game.Score ? new Color(0.33f, 1, 0.33f) : new Color(1, 0.33f, 0.33f));
                m_textTitleObj.GetComponent<Text>().text = l_hammerData.DisplayName + l_hammerRomanString;
                i_updateColor(l_hammerCost <= Game.Score);
                m_iconObj.GetComponent<Image>().sprite = Resources.Load<Sprite>(l_hammerData.PreviewImagePath);
                break;

                case ButtonTypes.BT_Wood:
                HammerTime.Helpers.WoodTypes l_nextWoodType = Helpers.WoodTypes.WT_OakLog;
                // Wood has fewer types: from WT_GreenMossLog the next wood falls back to WT_OakLog.
                if (Game.CurrentWoodType < Helpers.WoodTypes.WT_GreenMossLog)
                {
                    l_nextWoodType = Game.CurrentWoodType + 1;
                }

                long l_woodCurTier = Game.WoodTier;
                // On WT_GreenMossLog the price and suffix move to the next tier, as for nails and
                // hammers.
                if (Game.CurrentWoodType == HammerTime.Helpers.WoodTypes.WT_GreenMossLog) { l_woodCurTier++; }
                string l_woodRomanString = "";
                if (l_woodCurTier > 0) { l_woodRomanString = "(" + HammerTime.Helpers.ConvertLongToRoman(l_woodCurTier) + ")"; }

                Helpers.WoodData l_woodData = Helpers.GetWoodData(l_nextWoodType);
                // Same formula again, with WT_GreenMossLog's upgrade cost as the per-tier
                // surcharge.
                long l_woodCost = Game.GetTierIncreasedValue(l_woodData.UpgradeCost, l_woodCurTier) +
                    (Helpers.GetWoodData(Helpers.WoodTypes.WT_GreenMossLog).UpgradeCost * l_woodCurTier * Game.TierIncrease);

                m_textObj.GetComponent<Text>().text = "$ " + string.Format("{0:n0}", l_woodCost);
                m_textObj.GetComponent<Text>().color = (l_woodCost <= Game.Score ? new Color(0.33f, 1, 0.33f) : new Color(1, 0.33f, 0.33f));
                i_updateColor(l_woodCost <= Game.Score);

                m_textTitleObj.GetComponent<Text>().text = l_woodData.DisplayName + l_woodRomanString;
                m_iconObj.GetComponent<Image>().sprite = Resources.Load<Sprite>(l_woodData.PreviewImagePath);
                break;

                case ButtonTypes.BT_Auto:
                // The auto upgrade takes its price straight from Game and has no tier or Roman
                // suffix; its title and sprite path are fixed.
                long l_autoCost = Game.GetAutoUpgradeCost();
                m_textObj.GetComponent<Text>().text = "$ " + string.Format("{0:n0}", l_autoCost);
                m_textObj.GetComponent<Text>().color = (l_autoCost <= Game.Score ? new Color(0.33f, 1, 0.33f) : new Color(1, 0.33f, 0.33f));
                i_updateColor(l_autoCost <= Game.Score);

                m_textTitleObj.GetComponent<Text>().text = "Auto-Hammer";
                m_iconObj.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/AutoClick_01");
                break;                
            }
        }

        /// <summary>
        /// Uses the same green and red as the price text, applied to the rim image and to this
        /// button's own Image component, which must exist.
        /// </summary>
        private void i_updateColor(bool affordable)
        {
            if (affordable)
            {
                m_iconRimObj.GetComponent<Image>().color = new Color(0.33f, 1, 0.33f);
                this.GetComponent<Image>().color = new Color(0.33f, 1, 0.33f);
            }
            else {
                m_iconRimObj.GetComponent<Image>().color = new Color(1, 0.33f, 0.33f);
                this.GetComponent<Image>().color = new Color(1, 0.33f, 0.33f);
            }
        }

        /// <summary>
        /// Only sets the hover flag; layout and colours don't depend on it.
        /// </summary>
        public void OnPointerEnter(PointerEventData pointerEventData)
        {
            IsHoveredOver = true;
        }

        /// <summary>
        /// Clears the flag that OnPointerEnter set.
        /// </summary>
        public void OnPointerExit(PointerEventData pointerEventData)
        {
            IsHoveredOver = false;
        }
    }
}
