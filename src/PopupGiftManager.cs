/*
 * Single-instance gift giver that picks a random reward and shows it through
 * PopupManager.ShowGift. TakeRandomGift chooses between a helmet and coins using the coinsChance
 * and helmetChance weights, and always chooses a helmet the first time, as tracked in PlayerPrefs;
 * it then picks a coin amount from weighted packs. The reward is granted only in the popup's
 * callback, when the popup closes with OUT_POPUP or ESCAPE. If ShowGift returns false, the built
 * gift object is destroyed and nothing is granted. When no helmet is available, a helmet gift
 * falls back to coins.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PopupGiftManager : MonoBehaviour
{
    /// <summary>
    /// Weighted coin pack: chance is a relative weight compared against the sum of all packs'
    /// weights.
    /// </summary>
    [Serializable]
    private class CoinsGift
    {
        public int coinsCount;
        public int chance;
    }

    [SerializeField] private CoinsGift[] coinPacksChances;

    /// <summary>
    /// Set by the latest Awake and cleared on destroy, so Instance is null while no manager exists.
    /// </summary>
    private static PopupGiftManager instance = null;
    public static PopupGiftManager Instance { get { return instance; } }

    private const string PREFS_GIFT_IS_FIRST = "gft_isfst";

    /// <summary>
    /// These are relative weights, not percentages: with 70 and 30, a helmet comes up about 30% of
    /// the time after the first gift.
    /// </summary>
    [SerializeField] private int coinsChance = 70;
    [SerializeField] private int helmetChance = 30;
    [SerializeField] private int CoinsCountIfNoHelmets = 1000;

    [SerializeField] private GameObject giftCoinPrefab = null;
    /// <summary>
    /// Built on first use from the first helmet renderer's material with the market shader, then
    /// shared by every helmet icon.
    /// </summary>
    private Material helmetsIconsMaterial;
    private System.Random random = new System.Random();

    private void Awake()
    {
        instance = this;
    }

    private void OnDestroy()
    {
        instance = null;
    }
    
    public void TakeGiftCoin(int count)
    {
        // If ShowGift returns false, this coin object is destroyed at once and the coins are never
        // added.
        GameObject text = (GameObject)Instantiate(giftCoinPrefab);

        Vector3 textOffset = new Vector3(0f, -0.4f);
        Vector3 giftOffset = new Vector3(0f, -1.5f);

        text.transform.localScale = new Vector3(1.5f, 1.5f, 1f);

        if (!PopupManager.ShowGift(string.Empty, count.ToString(), text,
                textOffset, giftOffset, 0.02f, TextAnchor.MiddleCenter,
                delegate(int id, PopupManager.ClickType clickType, string info)
                {
                    // Coins are added only when the popup closes by an outside click or escape;
                    // IN_POPUP notifications grant nothing.
                    if (clickType == PopupManager.ClickType.OUT_POPUP || clickType == PopupManager.ClickType.ESCAPE)
                    {
                        GameInfo.GetInstance().AddCoin(count);
                    }
                }))
        {
            Destroy(text);
        }
    }

    public void TakeGiftHelmet()
    {
        OutfitItemAchieveType achieveType = OutfitItemAchieveType.EVENT;
        Dictionary<OutfitType, OutfitItem[]> possibleHelmets = OutfitManager.GetPossibleToAchive(achieveType);
        OutfitItem[] helmets = possibleHelmets[OutfitType.HELMET];
        // With no event helmets left, the gift becomes coins, and coins are forced so the helmet
        // branch is not chosen again.
        if (helmets.Length < 1)
        {
            TakeRandomGift(forceCoins: true);
            return;
        }

        int rndIdx = 0;
        GameObject helmet = null;

        OutfitItem outFit = null;

        // Counts entries with the excluded path, so the loop below can tell when only excluded
        // helmets remain.
        int countHelmets = 0;
        foreach (OutfitItem item in helmets)
        {
            if (item.outfitPath == "_outfit/HELMET/HermesHelmet")
            {
                countHelmets++;
            }
        }

        // Redraws until the pick does not have the excluded path. The first pass always draws
        // because outFit is still null; from the second pass on, if every helmet has the excluded
        // path, CoinsCountIfNoHelmets coins are given instead. For example, with 3 helmets and 1
        // excluded, the loop draws until one of the other 2 comes up.
        do
        {
            if (outFit != null && helmets.Length <= countHelmets)
            {
                TakeGiftCoin(CoinsCountIfNoHelmets);
                return;
            }

            rndIdx = random.Next() % helmets.Length;
            outFit = helmets[rndIdx];
        } while (outFit.outfitPath == "_outfit/HELMET/HermesHelmet");

        string description = string.Empty;
        if (outFit != null)
        {
            helmet = outFit.BuildUIIcon();
            MeshRenderer[] mRenderers = helmet.GetComponentsInChildren<MeshRenderer>(true);
            foreach (var mRenderer in mRenderers)
            {
                if (helmetsIconsMaterial == null)
                {
                    Shader marketColoredShader = Shader.Find("Custom/Market/MarketColored");
                    helmetsIconsMaterial = new Material(mRenderer.sharedMaterial);
                    helmetsIconsMaterial.shader = marketColoredShader;
                }

                mRenderer.sharedMaterial = helmetsIconsMaterial;
            }

            helmet.transform.localScale = new Vector3(2, 2, 1);

            // A description list is joined one entry per line, each followed by a newline;
            // otherwise the single description is used.
            if (outFit.outfitDescList.Length > 0)
            {
                foreach (string descItem in outFit.outfitDescList)
                {
                    description += descItem + '\n';

                }
            }
            else
            {
                description = outFit.outfitDesc;
            }
        }
        else
        {
            Debug.LogWarning("TakeGiftHelmet: Empty helmet!");
            return;
        }

        Vector3 offset = Vector3.zero;

        // The helmet is earned only when the popup closes with OUT_POPUP or ESCAPE; if EarnOutfit
        // returns false, the failure is only logged.
        if (!PopupManager.ShowGift(description + "\nGet in the shop to use!", outFit.outfitName, helmet,
                offset, offset, 0.015f, TextAnchor.MiddleCenter,
                delegate(int id, PopupManager.ClickType clickType, string info)
                {
                    if (clickType == PopupManager.ClickType.OUT_POPUP || clickType == PopupManager.ClickType.ESCAPE)
                    {
                        if (!OutfitManager.EarnOutfit(outFit, achieveType))
                        {
                            Debug.LogWarning("PopupGiftManager: can't earn helmet. Not allowed achieve type = " + achieveType);
                        }
                    }
                }))
        {
            Destroy(helmet);
        }
    }

    /// <summary>
    /// Earns every helmet currently obtainable through the EVENT achieve type.
    /// </summary>
    public void EarnAllHelmets()
    {
        OutfitItemAchieveType achieveType = OutfitItemAchieveType.EVENT;
        Dictionary<OutfitType, OutfitItem[]> possibleHelmets = OutfitManager.GetPossibleToAchive(achieveType);
        OutfitItem[] helmets = possibleHelmets[OutfitType.HELMET];
        foreach (OutfitItem item in helmets)
        {
            OutfitManager.EarnOutfit(item, achieveType);
        }
    }

    public void TakeRandomGift(bool forceCoins = false)
    {
        // Defaults to 1, so the first call ever gives a helmet unless coins are forced; the flag
        // is cleared whenever a helmet is chosen.
        int firstTime = PlayerPrefs.GetInt(PREFS_GIFT_IS_FIRST, 1);
        int rndGift = (int)(UnityEngine.Random.value * (coinsChance + helmetChance));

        if (!forceCoins && (rndGift > coinsChance || firstTime > 0))
        {
            PlayerPrefs.SetInt(PREFS_GIFT_IS_FIRST, 0);
            TakeGiftHelmet();
            return;
        }

        // Picks a pack by walking cumulative bands. For weights 50, 30 and 20 (sum 100), a roll of
        // 0.65 misses the band 0 to 0.5 and lands in 0.5 to 0.8, giving the second pack. If no
        // packs are defined, or all weights are 0 (so the ratios are NaN and no band matches), the
        // default of 2000 is kept.
        float chance = UnityEngine.Random.value;
        int gift = 2000;

        int allChance = 0;
        if (coinPacksChances != null && coinPacksChances.Length > 0)
        {
            foreach (var cg in coinPacksChances)
            {
                allChance += cg.chance;
            }

            float startChance = 0;
            for (int i = 0; i < coinPacksChances.Length; ++i)
            {
                float prevChance = (i == 0) ? 0 : ((float)coinPacksChances[i - 1].chance / allChance);
                float chanceCoins = (float)coinPacksChances[i].chance / allChance;
                if (chance >= startChance && chance <= startChance + chanceCoins)
                {
                    gift = coinPacksChances[i].coinsCount;
                    break;
                }

                startChance += chanceCoins;
            }
        }
        else
        {
            Debug.LogWarning("TakeRandomGift WARNING: coin packs not defined! set default coins == " + gift);
        }

        TakeGiftCoin(gift);
    }
}
