/*
 * Game-over panel showing coin counts in two rows of Digit sprites. Show enables every child
 * exPlane, zeroes the first row and, in missions, fills the second row with the mission's coin
 * count; Hide disables the planes.
 */
using UnityEngine;

public class GameOverCoins : MonoBehaviour {
    public static GameOverCoins Instance { get; private set; }

    public bool Showed { get; private set; }

    [SerializeField] private Digit[] digits;
    [SerializeField] private Digit[] amountDigits;
    [SerializeField] private CoinIco coin;

    public void Show() {
        foreach (var plane in GetComponentsInChildren<exPlane>())
            plane.enabled = true;

        Showed = true;

        SetCoins(0);

        if (LevelController.IsMission) {
            SetAmountCoins(LevelController.Instance.MissionGenerator.CoinsCount);
        }
    }

    public void Hide() {
        foreach (var plane in GetComponentsInChildren<exPlane>())
            plane.enabled = false;

        Showed = false;
    }

    public void SetCoins(int count) {
        // digits[0] holds the ones place: for 205 the slots get 5, 0, 2, and the remaining slots
        // are set to 0 at alpha 0; digits beyond the array length are dropped.
        int remains = count, currentDigitIndex = 0, maxDigits = digits.Length;
        while (remains > 0 && currentDigitIndex < maxDigits) {
            int currentDigit = remains % 10;
            remains /= 10;
            digits[currentDigitIndex].SetBlend(false, 0.3f);
            digits[currentDigitIndex++].SetNumber(currentDigit);
        }

        // A count of zero or below writes nothing in the loop, so the ones slot gets a visible 0
        // here.
        if (currentDigitIndex == 0) {
            digits[currentDigitIndex].SetBlend(false, 0.3f);
            digits[currentDigitIndex].SetNumber(0);
            currentDigitIndex++;
        }

        for (; currentDigitIndex < maxDigits; currentDigitIndex++) {
            digits[currentDigitIndex].SetBlend(true, 0f);
            digits[currentDigitIndex].SetNumber(0);
        }
    }

    public void SetAmountCoins(int count) {
        // The number fills the last count.ToString().Length slots, ones first; with 4 slots and
        // 37, slot 2 gets 7 and slot 3 gets 3.
        int remains = count, currentDigitIndex = amountDigits.Length - count.ToString().Length, maxDigits = amountDigits.Length;

        // The count == 0 test allows one pass for zero: the last slot gets 0 and the index then
        // reaches the end.
        while ((remains > 0 || count == 0) && currentDigitIndex < maxDigits) {
            int currentDigit = remains % 10;
            remains /= 10;

            amountDigits[currentDigitIndex].SetBlend(false, 0.3f);
            amountDigits[currentDigitIndex].SetNumber(currentDigit);

            currentDigitIndex++;
        }

        currentDigitIndex = 0;
        // The slots before the number's start are set to 0 at alpha 0, e.g. slots 0 and 1 for 37
        // in four slots.
        for (; currentDigitIndex < amountDigits.Length - count.ToString().Length; currentDigitIndex++) {
            amountDigits[currentDigitIndex].SetBlend(true, 0f);
            amountDigits[currentDigitIndex].SetNumber(0);
        }
    }

    void Awake() {
        Instance = this;
    }
}
