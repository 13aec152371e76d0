using System.Collections.Generic;
using UnityEngine;

// skin tones across the range for the crowd and NPCs, each with hair colours that fit it, so no sprite gets one fixed skin
public static class RacismPrevention {
    public class SkinHair {
        public Color SkinTone;
        public List<Color> HairColors;

        public SkinHair(string skinTone, params string[] hairColors) {
            SkinTone = ColorUtility.HexToColor(skinTone);
            HairColors = new List<Color>();
            foreach (string hair in hairColors) {
                HairColors.Add(ColorUtility.HexToColor(hair));
            }
        }
    }

    private static List<SkinHair> skinHairs = new List<SkinHair> {
        new SkinHair("FFE0BD", "E6C878", "A56B46", "B55239", "4A2C1A", "B7B7B7"),
        new SkinHair("F1C27D", "D9B36C", "A56B46", "4A2C1A", "1C1C1C"),
        new SkinHair("E0AC69", "6B4226", "4A2C1A", "1C1C1C"),
        new SkinHair("C68642", "4A2C1A", "3B2414", "1C1C1C"),
        new SkinHair("8D5524", "2B1B10", "1C1C1C", "B7B7B7"),
        new SkinHair("5C3A1E", "2B1B10", "1C1C1C"),
    };

    // a skin tone with the hair colours that fit it
    public static SkinHair RandomSkinHairColor() {
        return skinHairs[Random.Range(0, skinHairs.Count)];
    }

    // a skin tone of the list, for sprites that take only the skin (the goalie)
    public static SkinHair RandomSkinColorFromList() {
        return RandomSkinHairColor();
    }
}
