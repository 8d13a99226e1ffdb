/*
 * Byte-backed wine colour list numbered in declaration order from None (0) to Brown (19), followed
 * by aliases that reuse those values.
 */
namespace MibeTo.Mobile.Framework
{
    public enum VisualColorType : byte
    {   
        None,

        /// Vert/Jaune
        YellowGreen,

        /// Jaune-Paille
        YellowStraw,

        /// Jaune-Lame-de-couteau
        HoweverBlade,

        /// Jaune-Or
        YellowGold,

        /// Or-Vieux
        OldGold,

        /// Ambre
        Amber,

        /// Ambre-foncé
        DarkAmber,

        /// Rouge-Rouille
        RussetRed,

        /// Brou-de-noix
        BrouOfNut,

        /// Pourpre
        Purple,

        /// Cramoisi
        Crimson,

        /// Grenat
        Garnet,

        /// Rubis
        Ruby,

        /// Vermillon
        Vermilion,

        /// Brique
        Brick,

        /// Orangé
        Orange,

        /// Tuilé
        Tuilee,

        /// Acajou
        MahoganyTree,

        /// Brun
        Brown,

        // Noms utilisés par le code
        none = None,
        /// <summary>
        /// Habitual shares value 1 with YellowGreen, so Enum.ToString on that value may return
        /// either name.
        /// </summary>
        Habitual = YellowGreen,
        Paille = YellowStraw,
        Dore = HoweverBlade,
        OrJaune = YellowGold,
        Mordore = OldGold,
        Ambre = Amber,
        Fonce = DarkAmber,
        Brunatre = RussetRed,
        BrouNoix = BrouOfNut,
        /// <summary>
        /// Aliases map by value and not by wording: Violace equals Purple (10) and Pourpre equals
        /// Crimson (11).
        /// </summary>
        Violace = Purple,
        Pourpre = Crimson,
        Grenat = Garnet,
        Rubis = Ruby,
        Vermillon = Vermilion,
        Brique = Brick,
        /// <summary>
        /// No alias is declared for Orange (16) or Tuilee (17); Acajou equals MahoganyTree (18).
        /// </summary>
        Acajou = MahoganyTree,
        Brune = Brown
    }

}
