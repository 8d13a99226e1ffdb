/*
 * Enums for wine and tasting attributes, each stored as a byte and cast to and from one byte by
 * PartialSync and UpdateSync, so every numeric value is part of the exchanged format. The
 * lowercase and alternate names are aliases with the same values, so either spelling converts to
 * the same byte.
 */
using System;

namespace MibeTo.Mobile.Framework
{
	public enum AromaticType : byte
	{
		None = 0,
		VeryWeak = 1,
		Weak = 2,
		Average = 3,
		Strong = 4,
		VeryStrong = 5,

		// Noms utilisés par le code
		none = None,
		veryLow = VeryWeak,
		low = Weak,
		average = Average,
		strong = Strong,
		veryStrong = VeryStrong
	}

	public enum CarafageType : byte
	{
		/// <summary>
		/// Values start at 1, so a received 0 casts to an unnamed value.
		/// </summary>
		Zero = 1,
		Half = 2,
		One = 3,
		Two = 4,
		Three = 5,
		Four = 6,
		Six = 7,
		Twelve = 8,
		TwentyFour = 9,

		// Noms utilisés par le code
		none = Zero,
		half = Half,
		one = One,
		two = Two,
		three = Three,
		four = Four,
		six = Six,
		twelve = Twelve,
		twentFour = TwentyFour
	}

	public enum ColorType : byte
	{
		/// <summary>
		/// The values are not in declaration order: Unknown is 4, between Yellow and Misc.
		/// </summary>
		Red = 0,
		White = 1,
		Rosy = 2,
		Yellow = 3,
		Misc = 5,
		LiqueurLike = 6,
		ReserveForFutureUse2 = 7,
		ReserveForFutureUse3 = 8,
		ReserveForFutureUse4 = 9,
		ReserveForFutureUse5 = 10,
		Unknown = 4,

		// Noms utilisés par le code
		Rosé = Rosy,
		Rose = Rosy,
		Champagne = Yellow,
		Liqueur = LiqueurLike,
		Liquoreux = LiqueurLike,
		Others = Misc,
		None = Unknown
	}

	public enum ComplexityType : byte
	{
		None = 0,
		Ordinary = 1,
		Simple = 2,
		Fin = 3,
		Subtle = 4,
		Elegant = 5,
		Raced = 6,
		Refined = 7,

		// Noms utilisés par le code
		none = None,
		ordinary = Ordinary,
		simple = Simple,
		fine = Fin,
		subtle = Subtle,
		elegant = Elegant,
		race = Raced,
		refined = Refined
	}

	public enum DominantType : byte
	{
		None = 0,
		Balanced = 1,
		VeryAcid = 2,
		Acid = 3,
		Marrowy = 4,
		VeryMarrowy = 5,

		// Noms utilisés par le code
		none = None,
		balanced = Balanced,
		verySour = VeryAcid,
		sour = Acid,
		soft = Marrowy,
		verySoft = VeryMarrowy
	}

	[Flags]
	public enum FoodType : byte
	{
		/// <summary>
		/// None is the bit 1, not 0, so it combines like any other flag. WhiteMeat with Fish gives
		/// 6, and all eight flags give 255, which still fits in the byte.
		/// </summary>
		None = 1,
		WhiteMeat = 2,
		Fish = 4,
		Aperitifs = 8,
		Cheese = 16,
		ShellFish = 32,
		RedMeat = 64,
		Dessert = 128
	}
}
