namespace MibeTo.Mobile.Framework
{
    using System;

    /// <summary>
    /// Unnumbered members continue from the last explicit value: RackItem 1011, Wine 1012, Provider
    /// 1021, Owner 1022, BottleType 1025 through Note 1032, Assembly 1072. Cast to ushort when
    /// asking the cellar for a collection.
    /// </summary>
    public enum ObjectType : ushort
    {   
        /// Unknow type
        Unknow,

        /// Stock header informations
        Header = 1001,

        /// Rack object.
        Rack = 1010,

        /// Rack Item
        RackItem,

        /// Stock Object. It's an instance of <see cref="BaseObject" />.
        /// Equals to StockObject in V1
        Wine,

        /// Purchases/Sales Object
        PurchaseSales = 1020,

        /// Provider object. It's an instance of <see cref="BaseObject" />.
        /// Equals to Provider in V1
        Provider,

        /// Owner object. It's an instance of <see cref="BaseObject" />.
        /// Equals to Owner in V1
        Owner,

        /// Region object. It's an instance of <see cref="BaseObject" />.
        /// Equals to Region in V1
        Area = 1024,

        /// BottleType object. It's an instance of <see cref="BaseObject" />.
        /// Equals to BottleType in V1
        BottleType,

        /// Category object. It's an instance of <see cref="BaseObject" />.
        /// Equals to Category in V1
        Category,

        /// Country object. It's an instance of <see cref="BaseObject" />.
        /// Equals to Country in V1
        Country,

        /// Name object. It's an instance of <see cref="BaseObject" />.
        /// Equals to Name in V1
        Name,

        /// TypeOfWine object. It's an instance of <see cref="BaseObject" />.
        /// Equals to TypeOfWine in V1
        TypeOfWine,

        /// Classification object.
        Classification,

        /// Image object (or better, "bitmap" image object)
        Image,

        /// Note on stock object.
        Note,

        /// Old image header : not used now
        ImageHeader = 1033,

        /// Internal Cuvee object.
        InternalCuvee = 1071,

        /// External assembly
        Assembly,

        // Noms utilisés par le code
        NONE = Unknow,
        /// <summary>
        /// The aliases add no values. Row and Storage equal Unknow, 0, and WineCuvee equals
        /// Assembly, 1072.
        /// </summary>
        Row = Unknow,
        Storage = Unknow,
        WineProviders = PurchaseSales,
        Purchase = PurchaseSales,
        WineCuvee = Assembly,
        Appellation = Name,
        AppellationOrigine = Name,
        Cepage = TypeOfWine,
        GrapeVariety = TypeOfWine,
        Bottle = BottleType,
        Classement = Classification,
        Ranking = Classification,
        Region = Area,
        Supplier = Provider
    }

}
