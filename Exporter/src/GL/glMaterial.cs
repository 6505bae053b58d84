/*
 * Describes an exported material: color, transparency, optional texture and bump maps, and flags
 * for glass, metal, hardwood and highlight. glMaterialType groups fixed key strings by material
 * kind. Nothing in these two classes links them; they are plain data plus one comparison.
 */
using System.Collections.Generic;

namespace GL
{
    public class glMaterial
    {
        public int pos = 0;
        public int id;
        public string name;
        public double[] diffuse;
        public double transparent;
        /// <summary>
        /// texture and bump start null, so a material has no maps until they are assigned.
        /// </summary>
        public glTexture texture = null;
        public glTexture bump = null;
        public bool isUsed = false;
        public glMaterial aliasOf = null;

        public bool isGlass = false;

        public bool highLight = false;
        public bool isMetal = false;
        public bool isHardwood = false;

        public string docTitle;

        /// <summary>
        /// Two materials count as equal when the first three diffuse values match exactly;
        /// transparency, maps, flags and names are not compared. Both diffuse arrays must hold at
        /// least three entries, or indexing throws.
        /// </summary>
        public bool isEqual(glMaterial temp)
        {
            return diffuse[0] == temp.diffuse[0] && diffuse[1] == temp.diffuse[1] && diffuse[2] == temp.diffuse[2];
        }
    }

    /// <summary>
    /// Each list gathers key strings under one material kind. The lists are public, static and
    /// mutable, so a change made anywhere is seen by every user of the class.
    /// </summary>
    public class glMaterialType
    {
        public static List<string> Generic = new List<string>(new string[]{"1D0A114101D8BB62FFD2CBDD3ACAED573B442D4E","F97516DC00C3338FF25C9D34394258F141A2411D", "213908AA99E37458316F50BD3E312422CE2024F7" });
        public static List<string> Glass = new List<string>(new string[] { "9C5F49355B1E49D89B814AE4575EAE554E60BFC3", "05CA3B8213FDDFAE6460E5E20688073092351EED", "1B71FA26AB705F3AE74E0632615E30EE5D371409", "3750118516E1FDBB1C5CD4CE301B2B9DCD0C4C6D" });
        public static List<string> Hardwood = new List<string>(new string[] { "B29714E8B254277B4252D5A39418E13948A93BA1", "BBE7A3033443E90311638D4DF81C57E70AECF73D" });
        public static List<string> PrismOpaque = new List<string>(new string[] { "EFAB7F91BEFC10B428138D12F7439A43F1A3CC09", "B72F6BF87A29B8956FAD3E9E57F5E80C2A4FE521" });
        public static List<string> Metal = new List<string>(new string[] { "1167C12B65D51CB4EDB483198A1C6F9FC18DFA9A", "9D2CDAA66F3CF5503B9A034056BC865B11EEE571", "49FAC73E042A4D59FB7B9FF63298F8255CFB30A8" });
        public static List<string> air = new List<string>(new string[] { "0ECB044ABCE1603FD6F8488D8FAB2E92E70EDC06" });
        public static List<string> WallPaint = new List<string>(new string[] { "A833611C02918663778F62F661CD640BB317619B", "C13229127917AF9CBBF2C13D7F22FCB3C20DB28A", "C13229127917AF9CBBF2C13D7F22FCB3C20DB28A" });
        public static List<string> Stone = new List<string>(new string[] { "C1EA28149895D359E15AB188BF02AD859074D8D4", "FA8E8920FD72C699A39CCABEEC2863EC317987EE" });
        public static List<string> Plastic = new List<string>(new string[] { "E035E2BD9D03A5ABE05D71725A69B220CD39C804", "0D66B90AEE05ADBCB0C5D2B0258EDFABFFCDC7DD" });
        public static List<string> Ceramic = new List<string>(new string[] { "D1CFBDE88F0A44C098DC7958EE755198869E2D4E", "928F8561ECC998127C96F49D487266DE51FDD7C1", "160E7797ED23F4E4D3B240D819082ABE651615A2" });
        public static List<string> MetallicPaint = new List<string>(new string[] { "8AC24E7ED6AC133B569FB3DD20BF97EF08F80D22" });
        public static List<string> Water = new List<string>(new string[] { "260918E31342EA0FE45A3F8F2B2BED80695B69B0" });
        public static List<string> MasonryCMU = new List<string>(new string[] { "50D39B5A55DFD431B1B914B1823A2D2DAA07505E" });
    }
}
