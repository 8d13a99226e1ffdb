/*
 * Converts between enum-typed properties and Windows Forms ComboBox controls in both directions,
 * using only list position. Each property has a Set...Items method that appends a fixed list of
 * labels to a box and selects the entry for a given enum value. A matching Get... method turns the
 * box's SelectedIndex back into an enum value. A Set/Get pair round-trips only while the order of
 * the Add calls matches the index checks in both methods, and only if the box was empty before Set
 * ran. No state is kept between calls.
 */
using System.Windows.Forms;
using MibeTo.Mobile.Framework;

namespace MibeTo.Mobile.Application
{
    /// <summary>
    /// Has no fields, so one instance can serve any number of combo boxes, with calls in any order;
    /// every method reads or writes only the box passed in.
    /// </summary>
    public class NotePageEnumHelper
    {
        /// <summary>
        /// The empty constructor sets nothing up, because the methods depend only on their
        /// arguments.
        /// </summary>
        public NotePageEnumHelper() { }

        #region Dominant property management

        /// <summary>
        /// Reads the chosen position and returns the matching value. Index 0 returns none, and so
        /// do the -1 a ComboBox reports when nothing is selected and any index above 5. For
        /// example, SelectedIndex 3 yields sour. A null box throws NullReferenceException on the
        /// first SelectedIndex read.
        /// </summary>
        public DominantType GetDominant(ComboBox cb)
        {
            // Starts at the default so that every index no branch matches still returns a defined
            // value.
            DominantType d = DominantType.none;
            if (cb.SelectedIndex == 1)
                d = DominantType.balanced;
            else if (cb.SelectedIndex == 2)
                d = DominantType.verySour;
            else if (cb.SelectedIndex == 3)
                d = DominantType.sour;
            else if (cb.SelectedIndex == 4)
                d = DominantType.soft;
            else if (cb.SelectedIndex == 5)
                d = DominantType.verySoft;
            return d;
        }

        /// <summary>
        /// Fills the box with six labels and then selects the one for select, so a later
        /// GetDominant on the same box returns select again.
        /// </summary>
        public void SetDominantItems(ComboBox cb,
            DominantType select)
        {
            // Items are appended to whatever the box already holds, not swapped in. The index
            // mapping below and in GetDominant assumes the list starts empty; otherwise position 1
            // would be an older item rather than the second label added here.
            cb.Items.Add("Aucune");
            cb.Items.Add("Equilibré");
            cb.Items.Add("Tres acide");
            cb.Items.Add("Acide");
            cb.Items.Add("Moelleux");
            cb.Items.Add("Tres moelleux");
            // If select matches none of the branches, SelectedIndex stays as it was, which is -1
            // for a box that was empty. Changing SelectedIndex on a ComboBox raises
            // SelectedIndexChanged, so any handlers attached before this call run at this point.
            if (select == DominantType.none)
                cb.SelectedIndex = 0;
            else if (select == DominantType.balanced)
                cb.SelectedIndex = 1;
            else if (select == DominantType.verySour)
                cb.SelectedIndex = 2;
            else if (select == DominantType.sour)
                cb.SelectedIndex = 3;
            else if (select == DominantType.soft)
                cb.SelectedIndex = 4;
            else if (select == DominantType.verySoft)
                cb.SelectedIndex = 5;
        }

        #endregion

        #region Harmonize property management

        /// <summary>
        /// Uses the same positional scheme as GetDominant, with five non-none positions: unbalanced
        /// at 1 through harmonius at 5. Any other index, including -1, returns none. The mapping
        /// follows position, not label text, so position 4 returns veryBalanced whatever that label
        /// reads.
        /// </summary>
        public HarmonizeType GetHarmonize(ComboBox cb)
        {
            // none covers index 0, an empty selection and any index past the last entry.
            HarmonizeType h = HarmonizeType.none;
            if (cb.SelectedIndex == 1)
                h = HarmonizeType.unbalanced;
            else if (cb.SelectedIndex == 2)
                h = HarmonizeType.poorlyBalanced;
            else if (cb.SelectedIndex == 3)
                h = HarmonizeType.balanced;
            else if (cb.SelectedIndex == 4)
                h = HarmonizeType.veryBalanced;
            else if (cb.SelectedIndex == 5)
                h = HarmonizeType.harmonius;
            return h;
        }

        /// <summary>
        /// Adds six labels, then selects the position of select; for example, poorlyBalanced
        /// selects index 2, the third label added.
        /// </summary>
        public void SetHarmonizeItems(ComboBox cb,
            HarmonizeType select)
        {
            // This order must stay in step with the index checks in GetHarmonize and with the
            // chain below. Inserting a label in the middle would shift every later value by one
            // position, and saved values would then load as their neighbours.
            cb.Items.Add("Aucune");
            cb.Items.Add("Déséquilibré");
            cb.Items.Add("Peu equilibré");
            cb.Items.Add("Assez bien equilibré");
            cb.Items.Add("Equilibré");
            cb.Items.Add("Harmonieux");
            // A value not covered here leaves the current selection untouched.
            if (select == HarmonizeType.none)
                cb.SelectedIndex = 0;
            else if (select == HarmonizeType.unbalanced)
                cb.SelectedIndex = 1;
            else if (select == HarmonizeType.poorlyBalanced)
                cb.SelectedIndex = 2;
            else if (select == HarmonizeType.balanced)
                cb.SelectedIndex = 3;
            else if (select == HarmonizeType.veryBalanced)
                cb.SelectedIndex = 4;
            else if (select == HarmonizeType.harmonius)
                cb.SelectedIndex = 5;
        }


        #endregion

        #region Aromatic property management

        /// <summary>
        /// Positions 1 to 5 map, in order, to veryLow, low, average, strong and veryStrong. Index
        /// 0, -1 and anything past 5 return none.
        /// </summary>
        public AromaticType GetAromatic(ComboBox cb)
        {
            // Default result when the index matches none of the five branches.
            AromaticType a = AromaticType.none;
            if (cb.SelectedIndex == 1)
                a = AromaticType.veryLow;
            else if (cb.SelectedIndex == 2)
                a = AromaticType.low;
            else if (cb.SelectedIndex == 3)
                a = AromaticType.average;
            else if (cb.SelectedIndex == 4)
                a = AromaticType.strong;
            else if (cb.SelectedIndex == 5)
                a = AromaticType.veryStrong;
            return a;
        }

        /// <summary>
        /// Adds six labels, with position 0 standing for none; a value of average selects index 3.
        /// </summary>
        public void SetAromaticItems(ComboBox cb,
            AromaticType select)
        {
            // Appends rather than replaces, so call this once per box that starts with no items.
            cb.Items.Add("Aucune");
            cb.Items.Add("Tres faible");
            cb.Items.Add("Faible");
            cb.Items.Add("Moyenne");
            cb.Items.Add("Forte");
            cb.Items.Add("Tres forte");
            // Reverses the index checks in GetAromatic, so each value lands on the position that
            // maps back to it.
            if (select == AromaticType.none)
                cb.SelectedIndex = 0;
            else if (select == AromaticType.veryLow)
                cb.SelectedIndex = 1;
            else if (select == AromaticType.low)
                cb.SelectedIndex = 2;
            else if (select == AromaticType.average)
                cb.SelectedIndex = 3;
            else if (select == AromaticType.strong)
                cb.SelectedIndex = 4;
            else if (select == AromaticType.veryStrong)
                cb.SelectedIndex = 5;
        }


        #endregion

        #region Matter property management

        /// <summary>
        /// This list has seven positions rather than six, with missing at 1 and veryStrong at 6, so
        /// the last valid index is 6. A SelectedIndex of 4 returns nice, and 7 or more returns
        /// none.
        /// </summary>
        public MatterType GetMatter(ComboBox cb)
        {
            // Stays none for index 0, for an empty selection (-1) and for any index beyond 6.
            MatterType m = MatterType.none;
            if (cb.SelectedIndex == 1)
                m = MatterType.missing;
            else if (cb.SelectedIndex == 2)
                m = MatterType.low;
            else if (cb.SelectedIndex == 3)
                m = MatterType.average;
            else if (cb.SelectedIndex == 4)
                m = MatterType.nice;
            else if (cb.SelectedIndex == 5)
                m = MatterType.strong;
            else if (cb.SelectedIndex == 6)
                m = MatterType.veryStrong;
            return m;
        }

        /// <summary>
        /// Fills the seven Matter labels and selects the position of select; MatterType.strong
        /// lands on index 5.
        /// </summary>
        public void SetMatterItems(ComboBox cb,
            MatterType select)
        {
            // As in every list here, the first entry stands for none. This is why each Get method
            // treats index 0 and an unmatched index the same way.
            cb.Items.Add("Aucune");
            cb.Items.Add("Manque");
            cb.Items.Add("Faible");
            cb.Items.Add("Moyenne");
            cb.Items.Add("Belle");
            cb.Items.Add("Forte");
            cb.Items.Add("Trop forte");
            // Each value maps to exactly one index, and the same index appears in GetMatter, so
            // saving and reloading keeps the choice.
            if (select == MatterType.none)
                cb.SelectedIndex = 0;
            else if (select == MatterType.missing)
                cb.SelectedIndex = 1;
            else if (select == MatterType.low)
                cb.SelectedIndex = 2;
            else if (select == MatterType.average)
                cb.SelectedIndex = 3;
            else if (select == MatterType.nice)
                cb.SelectedIndex = 4;
            else if (select == MatterType.strong)
                cb.SelectedIndex = 5;
            else if (select == MatterType.veryStrong)
                cb.SelectedIndex = 6;
        }


        #endregion

        #region Skeleton property management

        /// <summary>
        /// Has ten non-none positions, veryThin at 1 through huge at 10. Index 10 returns huge, and
        /// index 11 or above returns none.
        /// </summary>
        public SkeletonType GetSkeleton(ComboBox cb)
        {
            // Default kept when none of the ten comparisons matches.
            SkeletonType s = SkeletonType.none;
            if (cb.SelectedIndex == 1)
                s = SkeletonType.veryThin;
            else if (cb.SelectedIndex == 2)
                s = SkeletonType.thin;
            else if (cb.SelectedIndex == 3)
                s = SkeletonType.narrow;
            else if (cb.SelectedIndex == 4)
                s = SkeletonType.slim;
            else if (cb.SelectedIndex == 5)
                s = SkeletonType.light;
            else if (cb.SelectedIndex == 6)
                s = SkeletonType.full;
            else if (cb.SelectedIndex == 7)
                s = SkeletonType.obese;
            else if (cb.SelectedIndex == 8)
                s = SkeletonType.vigorous;
            else if (cb.SelectedIndex == 9)
                s = SkeletonType.framed;
            else if (cb.SelectedIndex == 10)
                s = SkeletonType.huge;
            return s;
        }

        /// <summary>
        /// Adds eleven labels at indexes 0 to 10; for example, SkeletonType.light selects index 5.
        /// </summary>
        public void SetSkeletonItems(ComboBox cb,
            SkeletonType select)
        {
            // Index 0 is the none entry here, as in the other lists, and the ten labels after it
            // follow the GetSkeleton order exactly.
            cb.Items.Add("Aucun");
            cb.Items.Add("Fluet");
            cb.Items.Add("Mince");
            cb.Items.Add("Etroit");
            cb.Items.Add("Svelte");
            cb.Items.Add("Leger");
            cb.Items.Add("Etoffé");
            cb.Items.Add("Corpulent");
            cb.Items.Add("Robuste");
            cb.Items.Add("Charpenté");
            cb.Items.Add("Enorme");
            // If the value is not among these eleven, the selection stays as it was before the
            // call.
            if (select == SkeletonType.none)
                cb.SelectedIndex = 0;
            else if (select == SkeletonType.veryThin)
                cb.SelectedIndex = 1;
            else if (select == SkeletonType.thin)
                cb.SelectedIndex = 2;
            else if (select == SkeletonType.narrow)
                cb.SelectedIndex = 3;
            else if (select == SkeletonType.slim)
                cb.SelectedIndex = 4;
            else if (select == SkeletonType.light)
                cb.SelectedIndex = 5;
            else if (select == SkeletonType.full)
                cb.SelectedIndex = 6;
            else if (select == SkeletonType.obese)
                cb.SelectedIndex = 7;
            else if (select == SkeletonType.vigorous)
                cb.SelectedIndex = 8;
            else if (select == SkeletonType.framed)
                cb.SelectedIndex = 9;
            else if (select == SkeletonType.huge)
                cb.SelectedIndex = 10;
        }

        #endregion

        #region Complexity property management

        /// <summary>
        /// Has seven non-none positions, ordinary at 1 through refined at 7; SelectedIndex 6
        /// returns race.
        /// </summary>
        public ComplexityType GetComplexity(ComboBox cb)
        {
            // Returned for index 0, for -1 and for any index above 7.
            ComplexityType c = ComplexityType.none;
            if (cb.SelectedIndex == 1)
                c = ComplexityType.ordinary;
            else if (cb.SelectedIndex == 2)
                c = ComplexityType.simple;
            else if (cb.SelectedIndex == 3)
                c = ComplexityType.fine;
            else if (cb.SelectedIndex == 4)
                c = ComplexityType.subtle;
            else if (cb.SelectedIndex == 5)
                c = ComplexityType.elegant;
            else if (cb.SelectedIndex == 6)
                c = ComplexityType.race;
            else if (cb.SelectedIndex == 7)
                c = ComplexityType.refined;
            return c;
        }

        /// <summary>
        /// Adds eight labels; ComplexityType.race selects index 6, the seventh entry.
        /// </summary>
        public void SetComplexityItems(ComboBox cb,
            ComplexityType select)
        {
            // Keep this order identical to the GetComplexity checks; moving one label changes
            // which stored value each later position loads as.
            cb.Items.Add("Aucune");
            cb.Items.Add("Ordinaire");
            cb.Items.Add("Simple");
            cb.Items.Add("Fin");
            cb.Items.Add("Subtil");
            cb.Items.Add("Elegant");
            cb.Items.Add("Racé");
            cb.Items.Add("Raffiné");
            // Maps each value to the index that GetComplexity reads back as that value.
            if (select == ComplexityType.none)
                cb.SelectedIndex = 0;
            else if (select == ComplexityType.ordinary)
                cb.SelectedIndex = 1;
            else if (select == ComplexityType.simple)
                cb.SelectedIndex = 2;
            else if (select == ComplexityType.fine)
                cb.SelectedIndex = 3;
            else if (select == ComplexityType.subtle)
                cb.SelectedIndex = 4;
            else if (select == ComplexityType.elegant)
                cb.SelectedIndex = 5;
            else if (select == ComplexityType.race)
                cb.SelectedIndex = 6;
            else if (select == ComplexityType.refined)
                cb.SelectedIndex = 7;
        }

        #endregion

        #region Olfactive dominant management

        /// <summary>
        /// Has eleven non-none positions, plant at 1 through animal at 11; for example,
        /// SelectedIndex 8 returns barmy and 12 returns none.
        /// </summary>
        public OlfDominantType GetOlfDominant(ComboBox cb)
        {
            // Default for index 0, no selection, or an index past the last entry.
            OlfDominantType od = OlfDominantType.none;
            if (cb.SelectedIndex == 1)
                od = OlfDominantType.plant;
            else if (cb.SelectedIndex == 2)
                od = OlfDominantType.floral;
            else if (cb.SelectedIndex == 3)
                od = OlfDominantType.fruity;
            else if (cb.SelectedIndex == 4)
                od = OlfDominantType.spicy;
            else if (cb.SelectedIndex == 5)
                od = OlfDominantType.wooden;
            else if (cb.SelectedIndex == 6)
                od = OlfDominantType.empyreumatic;
            else if (cb.SelectedIndex == 7)
                od = OlfDominantType.mineral;
            else if (cb.SelectedIndex == 8)
                od = OlfDominantType.barmy;
            else if (cb.SelectedIndex == 9)
                od = OlfDominantType.chemical;
            else if (cb.SelectedIndex == 10)
                od = OlfDominantType.honey;
            else if (cb.SelectedIndex == 11)
                od = OlfDominantType.animal;
            return od;
        }

        /// <summary>
        /// The setter is named OlfactiveDominant while its getter is GetOlfDominant, but both use
        /// the same twelve-entry order. Index 0 is none and index 11 is animal.
        /// </summary>
        public void SetOlfactiveDominantItems(ComboBox cb,
            OlfDominantType select)
        {
            // Twelve labels are appended here; the position of each must match the branch for its
            // value both below and in GetOlfDominant.
            cb.Items.Add("Aucune");
            cb.Items.Add("Végétale");
            cb.Items.Add("Florale");
            cb.Items.Add("Fruitée");
            cb.Items.Add("Epicée");
            cb.Items.Add("Boisée");
            cb.Items.Add("Empyreumathique");
            cb.Items.Add("Mineral");
            cb.Items.Add("Fermentaire");
            cb.Items.Add("Chimique");
            cb.Items.Add("Miel");
            cb.Items.Add("Animale");
            // A value outside these twelve branches leaves SelectedIndex unchanged.
            if (select == OlfDominantType.none)
                cb.SelectedIndex = 0;
            else if (select == OlfDominantType.plant)
                cb.SelectedIndex = 1;
            else if (select == OlfDominantType.floral)
                cb.SelectedIndex = 2;
            else if (select == OlfDominantType.fruity)
                cb.SelectedIndex = 3;
            else if (select == OlfDominantType.spicy)
                cb.SelectedIndex = 4;
            else if (select == OlfDominantType.wooden)
                cb.SelectedIndex = 5;
            else if (select == OlfDominantType.empyreumatic)
                cb.SelectedIndex = 6;
            else if (select == OlfDominantType.mineral)
                cb.SelectedIndex = 7;
            else if (select == OlfDominantType.barmy)
                cb.SelectedIndex = 8;
            else if (select == OlfDominantType.chemical)
                cb.SelectedIndex = 9;
            else if (select == OlfDominantType.honey)
                cb.SelectedIndex = 10;
            else if (select == OlfDominantType.animal)
                cb.SelectedIndex = 11;
        }

        #endregion

        #region OlfactiveIntensity property

        /// <summary>
        /// Has eight non-none positions, weak at 1 through intense at 8; SelectedIndex 5 returns
        /// expressive.
        /// </summary>
        public OlfactiveIntensityType GetOlfactiveIntensity(ComboBox cb)
        {
            // Covers index 0, -1 and any index above 8.
            OlfactiveIntensityType o = OlfactiveIntensityType.none;
            if (cb.SelectedIndex == 1)
                o = OlfactiveIntensityType.weak;
            else if (cb.SelectedIndex == 2)
                o = OlfactiveIntensityType.discreet;
            else if (cb.SelectedIndex == 3)
                o = OlfactiveIntensityType.moderate;
            else if (cb.SelectedIndex == 4)
                o = OlfactiveIntensityType.aromatic;
            else if (cb.SelectedIndex == 5)
                o = OlfactiveIntensityType.expressive;
            else if (cb.SelectedIndex == 6)
                o = OlfactiveIntensityType.perfumed;
            else if (cb.SelectedIndex == 7)
                o = OlfactiveIntensityType.developed;
            else if (cb.SelectedIndex == 8)
                o = OlfactiveIntensityType.intense;
            return o;
        }

        /// <summary>
        /// Adds nine labels; OlfactiveIntensityType.developed selects index 7.
        /// </summary>
        public void SetOlfactiveIntensityItems(ComboBox cb,
            OlfactiveIntensityType select)
        {
            // Appended in the order GetOlfactiveIntensity checks, with none first.
            cb.Items.Add("Aucune");
            cb.Items.Add("Faible");
            cb.Items.Add("Discret");
            cb.Items.Add("Modere");
            cb.Items.Add("Aromatique");
            cb.Items.Add("Expressif");
            cb.Items.Add("Bouqueté");
            cb.Items.Add("Développé");
            cb.Items.Add("Intense");
            if (select == OlfactiveIntensityType.none)
                cb.SelectedIndex = 0;
            else if (select == OlfactiveIntensityType.weak)
                cb.SelectedIndex = 1;
            else if (select == OlfactiveIntensityType.discreet)
                cb.SelectedIndex = 2;
            else if (select == OlfactiveIntensityType.moderate)
                cb.SelectedIndex = 3;
            else if (select == OlfactiveIntensityType.aromatic)
                cb.SelectedIndex = 4;
            else if (select == OlfactiveIntensityType.expressive)
                cb.SelectedIndex = 5;
            else if (select == OlfactiveIntensityType.perfumed)
                cb.SelectedIndex = 6;
            else if (select == OlfactiveIntensityType.developed)
                cb.SelectedIndex = 7;
            else if (select == OlfactiveIntensityType.intense)
                cb.SelectedIndex = 8;
        }

        #endregion

        #region Visual Intensity management

        /// <summary>
        /// Has seven non-none positions, weak at 1 through intense at 7; SelectedIndex 4 returns
        /// supported.
        /// </summary>
        public VisualIntensityType GetVisualIntensity(ComboBox cb)
        {
            // Returned when the index is 0, -1 or above 7.
            VisualIntensityType vi = VisualIntensityType.none;
            if (cb.SelectedIndex == 1)
                vi = VisualIntensityType.weak;
            else if (cb.SelectedIndex == 2)
                vi = VisualIntensityType.delicate;
            else if (cb.SelectedIndex == 3)
                vi = VisualIntensityType.clear;
            else if (cb.SelectedIndex == 4)
                vi = VisualIntensityType.supported;
            else if (cb.SelectedIndex == 5)
                vi = VisualIntensityType.dark;
            else if (cb.SelectedIndex == 6)
                vi = VisualIntensityType.deep;
            else if (cb.SelectedIndex == 7)
                vi = VisualIntensityType.intense;
            return vi;
        }

        /// <summary>
        /// Adds eight labels; VisualIntensityType.dark selects index 5.
        /// </summary>
        public void SetVisualIntensityItems(ComboBox cb,
            VisualIntensityType select)
        {
            // The order here must match GetVisualIntensity's checks position by position.
            cb.Items.Add("Aucune");
            cb.Items.Add("Faible");
            cb.Items.Add("Legere");
            cb.Items.Add("Claire");
            cb.Items.Add("Soutenue");
            cb.Items.Add("Foncée");
            cb.Items.Add("Profonde");
            cb.Items.Add("Intense");
            if (select == VisualIntensityType.none)
                cb.SelectedIndex = 0;
            else if (select == VisualIntensityType.weak)
                cb.SelectedIndex = 1;
            else if (select == VisualIntensityType.delicate)
                cb.SelectedIndex = 2;
            else if (select == VisualIntensityType.clear)
                cb.SelectedIndex = 3;
            else if (select == VisualIntensityType.supported)
                cb.SelectedIndex = 4;
            else if (select == VisualIntensityType.dark)
                cb.SelectedIndex = 5;
            else if (select == VisualIntensityType.deep)
                cb.SelectedIndex = 6;
            else if (select == VisualIntensityType.intense)
                cb.SelectedIndex = 7;
        }
        #endregion

        #region Visual Color management

        /// <summary>
        /// The longest list, with nineteen non-none positions from Habitual at 1 through Brune at
        /// 19. Index 20 or higher returns none. For example, SelectedIndex 13 returns Rubis.
        /// </summary>
        public VisualColorType GetVisualColor(ComboBox cb)
        {
            // Default for an index outside 1 to 19, including the -1 of an empty selection.
            VisualColorType vc = VisualColorType.none;
            if (cb.SelectedIndex == 1)
                vc = VisualColorType.Habitual;
            else if (cb.SelectedIndex == 2)
                vc = VisualColorType.Paille;
            else if (cb.SelectedIndex == 3)
                vc = VisualColorType.Dore;
            else if (cb.SelectedIndex == 4)
                vc = VisualColorType.OrJaune;
            else if (cb.SelectedIndex == 5)
                vc = VisualColorType.Mordore;
            else if (cb.SelectedIndex == 6)
                vc = VisualColorType.Ambre;
            else if (cb.SelectedIndex == 7)
                vc = VisualColorType.Fonce;
            else if (cb.SelectedIndex == 8)
                vc = VisualColorType.Brunatre;
            else if (cb.SelectedIndex == 9)
                vc = VisualColorType.BrouNoix;
            else if (cb.SelectedIndex == 10)
                vc = VisualColorType.Violace;
            else if (cb.SelectedIndex == 11)
                vc = VisualColorType.Pourpre;
            else if (cb.SelectedIndex == 12)
                vc = VisualColorType.Grenat;
            else if (cb.SelectedIndex == 13)
                vc = VisualColorType.Rubis;
            else if (cb.SelectedIndex == 14)
                vc = VisualColorType.Vermillon;
            else if (cb.SelectedIndex == 15)
                vc = VisualColorType.Brique;
            else if (cb.SelectedIndex == 16)
                vc = VisualColorType.Orange;
            else if (cb.SelectedIndex == 17)
                vc = VisualColorType.Tuilee;
            else if (cb.SelectedIndex == 18)
                vc = VisualColorType.Acajou;
            else if (cb.SelectedIndex == 19)
                vc = VisualColorType.Brune;
            return vc;
        }

        /// <summary>
        /// Adds twenty labels. Every label except the first and last carries a parenthesised
        /// suffix, but only the position decides the enum value. VisualColorType.Brunatre selects
        /// index 8.
        /// </summary>
        public void SetVisualColorItems(ComboBox cb,
            VisualColorType select)
        {
            // Append order fixes the index of each colour; this list and both if-chains must
            // change together.
            cb.Items.Add("Aucune");
            cb.Items.Add("Jaune vert (blanc)");
            cb.Items.Add("Jaune paille (blanc)");
            cb.Items.Add("Or paille (blanc)");
            cb.Items.Add("Or jaune (blanc)");
            cb.Items.Add("Vieil or (blanc)");
            cb.Items.Add("Ambré (blanc)");
            cb.Items.Add("Ambré foncé (blanc)");
            cb.Items.Add("Roux (blanc / rouge)");
            cb.Items.Add("Brou de noix (blanc)");
            cb.Items.Add("Violet (rouge)");
            cb.Items.Add("Pourpre (rouge)");
            cb.Items.Add("Grenat (rouge)");
            cb.Items.Add("Rubis (rouge)");
            cb.Items.Add("Vermillon (rouge)");
            cb.Items.Add("Brique (rouge)");
            cb.Items.Add("Orange (rouge)");
            cb.Items.Add("Tuilée (rouge)");
            cb.Items.Add("Acajou (rouge)");
            cb.Items.Add("Brune");
            // Nineteen comparisons plus none; an unmatched value keeps the earlier selection.
            if (select == VisualColorType.none)
                cb.SelectedIndex = 0;
            else if (select == VisualColorType.Habitual)
                cb.SelectedIndex = 1;
            else if (select == VisualColorType.Paille)
                cb.SelectedIndex = 2;
            else if (select == VisualColorType.Dore)
                cb.SelectedIndex = 3;
            else if (select == VisualColorType.OrJaune)
                cb.SelectedIndex = 4;
            else if (select == VisualColorType.Mordore)
                cb.SelectedIndex = 5;
            else if (select == VisualColorType.Ambre)
                cb.SelectedIndex = 6;
            else if (select == VisualColorType.Fonce)
                cb.SelectedIndex = 7;
            else if (select == VisualColorType.Brunatre)
                cb.SelectedIndex = 8;
            else if (select == VisualColorType.BrouNoix)
                cb.SelectedIndex = 9;
            else if (select == VisualColorType.Violace)
                cb.SelectedIndex = 10;
            else if (select == VisualColorType.Pourpre)
                cb.SelectedIndex = 11;
            else if (select == VisualColorType.Grenat)
                cb.SelectedIndex = 12;
            else if (select == VisualColorType.Rubis)
                cb.SelectedIndex = 13;
            else if (select == VisualColorType.Vermillon)
                cb.SelectedIndex = 14;
            else if (select == VisualColorType.Brique)
                cb.SelectedIndex = 15;
            else if (select == VisualColorType.Orange)
                cb.SelectedIndex = 16;
            else if (select == VisualColorType.Tuilee)
                cb.SelectedIndex = 17;
            else if (select == VisualColorType.Acajou)
                cb.SelectedIndex = 18;
            else if (select == VisualColorType.Brune)
                cb.SelectedIndex = 19;
        }


        #endregion

        #region Carafage feature

        /// <summary>
        /// Has eight non-none positions: half at 1, then one, two, three, four, six, twelve, and
        /// twentFour at 8. With no five entry, index 6 maps to six.
        /// </summary>
        public CarafageType GetCarafage(ComboBox cb)
        {
            // Stays none for index 0, -1 or any index above 8.
            CarafageType type = CarafageType.none;
            if (cb.SelectedIndex == 1)
                type = CarafageType.half;
            else if (cb.SelectedIndex == 2)
                type = CarafageType.one;
            else if (cb.SelectedIndex == 3)
                type = CarafageType.two;
            else if (cb.SelectedIndex == 4)
                type = CarafageType.three;
            else if (cb.SelectedIndex == 5)
                type = CarafageType.four;
            else if (cb.SelectedIndex == 6)
                type = CarafageType.six;
            else if (cb.SelectedIndex == 7)
                type = CarafageType.twelve;
            else if (cb.SelectedIndex == 8)
                type = CarafageType.twentFour;
            return type;
        }

        /// <summary>
        /// The value parameter here is named type rather than select but plays the same role;
        /// CarafageType.twelve selects index 7.
        /// </summary>
        public void SetCarafageItems(ComboBox cb,
            CarafageType type)
        {
            // Nine labels in the same order as the GetCarafage checks, with none at index 0.
            cb.Items.Add("Aucun");
            cb.Items.Add("Une demi-heure");
            cb.Items.Add("Une heure");
            cb.Items.Add("Deux heures");
            cb.Items.Add("Trois heures");
            cb.Items.Add("Quatre heures");
            cb.Items.Add("Six heures");
            cb.Items.Add("Douze heures");
            cb.Items.Add("Vingt quatre heures");
            // A type not covered here leaves the selection as it was.
            if (type == CarafageType.none)
                cb.SelectedIndex = 0;
            else if (type == CarafageType.half)
                cb.SelectedIndex = 1;
            else if (type == CarafageType.one)
                cb.SelectedIndex = 2;
            else if (type == CarafageType.two)
                cb.SelectedIndex = 3;
            else if (type == CarafageType.three)
                cb.SelectedIndex = 4;
            else if (type == CarafageType.four)
                cb.SelectedIndex = 5;
            else if (type == CarafageType.six)
                cb.SelectedIndex = 6;
            else if (type == CarafageType.twelve)
                cb.SelectedIndex = 7;
            else if (type == CarafageType.twentFour)
                cb.SelectedIndex = 8;
        }
        #endregion
    }
}
