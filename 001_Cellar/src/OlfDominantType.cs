namespace MibeTo.Mobile.Framework
{
    /// <summary>
    /// Stored as one byte in Note records, None 0 to Animal 11 in declared order. Inserting a
    /// member would shift the stored values.
    /// </summary>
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
        Animal,

        // Noms utilisés par le code
        none = None,
        /// <summary>
        /// The lowercase names are aliases of the members above and add no values.
        /// </summary>
        plant = Vegetable,
        floral = Floral,
        fruity = Fruity,
        spicy = Spiced,
        wooden = Timbered,
        empyreumatic = Empyreumatic,
        mineral = Mineral,
        barmy = Fermentaire,
        chemical = Chemical,
        honey = Honey,
        animal = Animal
    }
}
