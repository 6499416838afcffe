/*
 * Serializes the free-click count and each power-up's upgrade index into a pipe-delimited string
 * and restores them from one. The format is a version character, a separator and the count, then
 * one index per configured power-up, each followed by a separator; e.g. '1|3|0|2|' holds count 3
 * and indices 0 and 2. Loading goes ahead only when the first character matches the version.
 */
using UnityEngine;

public class FM2_iCloudUpgrades : MonoBehaviour
{
    const char version = '1';
    const char separator = '|';

    [SerializeField]
    private FM2_PowerUpBase[] upgrades;

    private static FM2_iCloudUpgrades instance = null;

    public static FM2_iCloudUpgrades Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(FM2_iCloudUpgrades)) as FM2_iCloudUpgrades;
            }
            return instance;
        }
    }

    public string SaveTo_iCloud()
    {
        string save = version.ToString() + separator + MarketGUI_Cell_Gold.FreeClicks + separator;

        for (int i = 0; i < upgrades.Length; i++)
        {
            save += upgrades[i].CurrentUpgradeIndex.ToString() + separator;
        }

        Debug.Log("[SaveTo_iCloud] = " + save);
        return save;
    }

    public void LoadFrom_iCloud(string icloud)
    {
        Debug.Log("[LoadFrom_iCloud] = " + icloud);

        char v = icloud[0];

        if (v == version)
        {
            // Index 2 skips the version character and the separator that follows it.
            int start = 2;

            string word = string.Empty;

            while (icloud[start] != separator)
            {
                word += icloud[start];
                start++;
            }

            int num = 0;

            // A field that does not parse leaves the existing count as it is; the same holds for
            // each upgrade index below.
            if (int.TryParse(word, out num))
            {
                MarketGUI_Cell_Gold.FreeClicks = num;
            }

            int i = 0;

            int p = start + 1;

            // Reads one field for each configured power-up while fields remain, in the array order
            // used when saving.
            for (; i < upgrades.Length && p < icloud.Length; i++)
            {
                word = string.Empty;

                while (icloud[p] != separator)
                {
                    word += icloud[p];
                    p++;
                }

                // Steps past the separator so the next field starts on its first character.
                p++;

                int n = 0;

                if (int.TryParse(word, out n))
                {
                    upgrades[i].SetUpgrade(n);
                }
            }
        }
    }

    void Awake()
    {
        instance = this;
    }
}
