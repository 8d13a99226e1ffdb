namespace MibeTo.Mobile.Framework
{
    public enum OlfDominantType : byte
    {
        None,

        /// Légumes
        Vegetable,

        /// Fleuri
        Floral,

        /// Fruité
        Fruity,

        /// Epicé
        Spiced,

        /// Boisé
        Timbered,

        /// Empyreumatique
        Empyreumatic,

        /// minéral
        Mineral,

        /// Fermentaire
        Fermentaire,

        /// Chimique
        Chemical,

        /// Miellé
        Honey,

        /// Animal
        Animal
    }
}
