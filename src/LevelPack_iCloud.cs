/*
 * Converts level progress in PlayerPrefs to one string and reads it back. The string is a version
 * block followed by one block per pack from RUNNER to BULLMAN. Each pack block holds the pack
 * name, a colon and the result digits, and ends with a bar. Loading reads the version prefix and
 * parses only version 1.0 strings.
 */
using System;
using UnityEngine;

public static class LevelPack_iCloud {
    private const string LEVELS_VERSION = "version 1.0";
    private const string LEVELS_VERSION_1_0 = "version 1.0";

    private const char BLOCK_SEPARATOR = '|';
    private const char INFO_SEPARATOR = ':';
    private const int LEVELS_COUNT_VERSION_1_0 = 10;

    // Public methods:

    public static string SaveLevelProgress() {
        string data = LEVELS_VERSION + BLOCK_SEPARATOR; // добавляем версию сохранения.
        for (Constants.LevelPack pack = Constants.LevelPack.RUNNER;
                pack <= Constants.LevelPack.BULLMAN; pack++) {
            data += pack.ToString() + INFO_SEPARATOR; // Пишем название пака + разделитель
            for (int level = 0; level < LEVELS_COUNT_VERSION_1_0; level++) {
                // Keys are the pack number, a slash and the level. Results are written until the
                // first one below 1, which is still written; for example, results 3, 2, 0 write
                // "320" and skip the rest of the pack.
                int result = PlayerPrefsWrapper.GetInt(((int)pack).ToString() + '/' + level, 0);
                data += result.ToString();
                if (result < 1) {
                    break;
                }
            }
            data += BLOCK_SEPARATOR;
        }
        return data;
    }

    public static void LoadLevelProgress(string levelsInfo) {
        // Throws if the string has no bar, because IndexOf returns -1 and Substring then gets a
        // negative length.
        string version = levelsInfo.Substring(0, levelsInfo.IndexOf(BLOCK_SEPARATOR));

        if (version == LEVELS_VERSION_1_0) {
            LoadLevelProgress_Version_1_0(levelsInfo);
        }
    }

    // Private methods:

    private static void LoadLevelProgress_Version_1_0(string levelInfo) {
        bool readLevelPackName = true;
        string levelPackName = string.Empty;

        int level = 0;
        Constants.LevelPack levelPack = Constants.LevelPack.SURVIVAL;

        // Each character is read as one level's result, so stored results are expected to be
        // single digits.
        for (int i = levelInfo.IndexOf(BLOCK_SEPARATOR) + 1; i < levelInfo.Length; i++) {
            if (readLevelPackName) {
                if (levelInfo[i] != INFO_SEPARATOR) {
                    levelPackName += levelInfo[i];
                    continue;
                }

                readLevelPackName = false;
                level = 0;
                // Enum.Parse throws for any name that is not a LevelPack member.
                levelPack = (Constants.LevelPack)Enum.Parse(typeof(Constants.LevelPack), levelPackName);
                continue;
            }

            char levelResult = levelInfo[i];

            if (levelResult == BLOCK_SEPARATOR) {
                levelPackName = string.Empty;
                readLevelPackName = true;
                continue;
            }

            int level_ = 0;
            if (!int.TryParse(levelResult.ToString(), out level_)) {
                level_ = 0;
            }

            // A nonzero digit is stored for the current level and moves on to the next level. A
            // zero or a non-digit resets this level and every later one in the pack to 0; for
            // example, "320" sets level 0 to 3, level 1 to 2 and levels 2 to 9 to 0.
            if (level_ != 0) {
                PlayerPrefsWrapper.SetInt(((int)levelPack).ToString() + '/' + level, level_);
                level++;
                continue;
            }
			
			for( int j = level; j < LEVELS_COUNT_VERSION_1_0; ++j )
			{
				PlayerPrefsWrapper.SetInt(((int)levelPack).ToString() + '/' + j, 0);
			}
        }
    }
}
