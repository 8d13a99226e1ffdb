using System;

namespace MibeTo.Mobile.Framework
{
	/// <summary>
	/// Cette classe représente une vente d'une bouteille de vin. Chaque bouteille de vin à ses ventes. Elle posséde un montant de vente (prix).
	/// </summary>
	/// <remarks>La suppression d'une vente se fait avec la méthode Wine.Purchases.SendToDelete et un enregistrement avec Wine.Save</remarks>
	public sealed class PurchaseSales: BaseObject, IIndexContainer
	{
		#region " Constructor / Destructor "
		#region Constructor

		/// <summary>
		/// Only the parent's uid is kept. Wine is looked up in the Cellar on each read.
		/// </summary>
		internal PurchaseSales(Wine parent)
		{
			m_wineUid = parent.SystemUID;
		}

		internal PurchaseSales()
		{}
	
		#endregion
		#endregion
		#region " Public "
		#region " Propriétés "
		#region ObjectType

		public override ObjectType ObjectType
		{
			get{return ObjectType.PurchaseSales;}
		}

		#endregion
		#region Length

		/// <summary>
		/// Longueur d'écriture du fichier
		/// </summary>
		public override UInt16 Length
		{
			// 279 must equal the bytes Write adds after base.Write: two uids, the date string, the
			// price, two bottle bytes and the 255-character comment. Change both together.
			get{return Convert.ToUInt16(base.Length + 279);}
		}

		#endregion
		#region Price
		
		/// <summary>
		/// Permet d'obtenir/de définir le prix de la bouteille lors de la consommation
		/// </summary>
		/// <remarks>La valeur par défaut est 0</remarks>
		public float Price
		{
			get{return m_price;}
			set
			{
				m_price = value;
				SetState(ObjectState.Update);
			}
		}
		private float m_price = 0F;

		#endregion
		#region PurchaseBottles

		/// <summary>
		/// Provoque un dépôt de x bouteille(s)
		/// </summary>
		/// <remarks>#1.5#Attention, n'oubliez pas d'enregistrer cet objet via la propriété PurchaseSales de Wine lorsque vous stokez dessus.</remarks>
		public byte PurchaseBottles
		{
			get{return m_purchaseBottle;}
			set
			{
				m_purchaseBottle = value;
				SetState(ObjectState.Update);
			}
		}
		private byte m_purchaseBottle = 0;

		#endregion
		#region Wine

		/// <summary>
		/// Vin concerné par la vente
		/// </summary>
		/// <remarks>La valeur par défaut est null</remarks>
		public Wine Wine
		{
			get
			{
				// EMPTY_UID means no wine, so the getter returns null.
				if(m_wineUid == Constants.EMPTY_UID)
				{
					return null;
				}
				else
				{
					Wine w = (Wine)this.Cellar.Get((ushort)ObjectType.Wine, m_wineUid);
					// A uid whose wine is no longer in the cellar is cleared here without
					// SetState, so the object is not marked updated.
					if(w == null)
						m_wineUid = Constants.EMPTY_UID;

					return w;
				}
			}
			set
			{
				if(value == null)
				{
					m_wineUid = Constants.EMPTY_UID;
				}
				else
				{
					m_wineUid = value.SystemUID;
				}
				SetState(ObjectState.Update);
			}
		}

		#endregion

		public void SendToDeleteQueue()
		{
			this.SetState(ObjectState.Delete);
		}
		/// <summary>
		/// Permet de signaler via un chiffre le nombre de bouteilles consommées
		/// </summary>
		/// <remarks>#1.5#Attention, n'oubliez pas d'enregistrer cet objet via la propriété PurchaseSales de Wine lorsque vous stokez dessus.</remarks>
		public byte ConsumeBottles
		{
			get{return m_consumeBottle;}
			set
			{
				m_consumeBottle = value;
				SetState(ObjectState.Update);
			}
		}
		private byte m_consumeBottle = 0;

		#endregion
		#region Comment

		/// <summary>
		/// Permet d'obtenir/de définir le commentaire associé à cette vente
		/// </summary>
		/// <remarks>La valeur par défaut est String.Empty. Il s'agit d'une chaîne de caractère d'une longueur maximale de 255 caractères.</remarks>
		public string Comment
		{
			get{return m_comment;}
			set
			{
				m_comment = Utils.EnsureString(value,255);
				SetState(ObjectState.Update);
			}
		}
		private	string m_comment = String.Empty;

		#endregion
		#region Date

		/// <summary>
		/// Permet d'obtenir/de définir la date de cette vente
		/// </summary>
		/// <remarks>La valeur par défaut est la date courante</remarks>
		public DateTime Date
		{
			get{return m_date;}
			set
			{
				m_date = value;
				SetState(ObjectState.Update);
			}
		}
		private	DateTime m_date = DateTime.Now;

		#endregion
		#region Provider

		/// <summary>
		/// Fournisseur de la bouteille
		/// </summary>
		/// <remarks>La valeur par défaut est Provider.Empty</remarks>
		public Provider Provider
		{
			get
			{
				// This getter never returns null. No provider, or a missing one, yields the shared
				// Provider.Empty.
				if(m_providerUid == Constants.EMPTY_UID)
				{
					return Provider.Empty;
				}
				else
				{
					Provider pr = (Provider)this.Cellar.Get((ushort)ObjectType.Provider, m_providerUid);
					if(pr == null)
					{
						pr = Provider.Empty;
						// A dangling provider uid is cleared without marking the object updated.
						m_providerUid = Constants.EMPTY_UID;
					}
					
					return pr;
				}
			}
			set
			{
				if(value == null)
				{
					// Storing EMPTY_UID makes the getter return Provider.Empty rather than null.
					m_providerUid = Constants.EMPTY_UID;
				}
				else
				{
					m_providerUid = value.SystemUID;
				}
				SetState(ObjectState.Update);
			}
		}
		private	string m_providerUid = Constants.EMPTY_UID;
		

		#endregion

		/// <summary>
		/// Cette bouteille est-elle considérée comme vendue ?
		/// </summary>
		/// <remarks>Se fier à PurchaseBottles > 0. Attention cet objet possède aussi une sous notion de consommation.</remarks>
		public bool IsSold
		{
			get
			{
				// IsSold and IsConsumed are independent, so one record may be both.
				return m_purchaseBottle > 0;
			}
		}

		/// <summary>
		/// Cette bouteille est-elle considérée comme consommée ?
		/// </summary>
		/// <remarks>Se fier à ConsumeBottles > 0. Attention cet objet possède aussi une sous notion de stockage.</remarks>
		public bool IsConsumed
		{
			get
			{
				return m_consumeBottle > 0;
			}
		}
		#endregion
	
        #region " Internal "
		internal override bool Load(BytesManager manager)
		{
			base.Load(manager);
            
			// The read order must mirror Write exactly: wine uid, provider uid, date, price,
			// consumed, purchased, comment.
			m_wineUid = manager.GetString(Constants.KEY_LENGTH);
			
			
			m_providerUid = manager.GetString(Constants.KEY_LENGTH);

			// The date is read back as 10 characters, whatever Write emitted for it.
			m_date = DateTimeUtility.Get(manager.GetString(10));
			m_price = manager.GetFloat();
			m_consumeBottle = manager.GetByte();
			m_purchaseBottle = manager.GetByte();
			m_comment = manager.GetString(255);

			return true;
		}

		internal override bool Write(BytesManager manager)
		{
			base.Write(manager);
            
			manager.Write(m_wineUid);
			manager.Write(m_providerUid);
			manager.Write(DateTimeUtility.Get(m_date));
			
			manager.Write(m_price);
			manager.Write(m_consumeBottle);
			manager.Write(m_purchaseBottle);
			// Padded to 255 so that the comment slot has the width Load reads back.
			manager.Write(m_comment.PadRight(255,' '));

			return true;
		}

	
		#endregion

		#region " IIndexContainer.ForeignKey "

		/// <summary>
		/// Permet d'obtenir la clé étrangère de cet objet
		///  - Wine -> SystemUID
		/// </summary>
		public string ForeignKey
		{
			// This is EMPTY_UID when there is no wine, or after the Wine getter cleared a dangling
			// uid.
			get{return m_wineUid;}
		}

		#endregion
		#region " Fields "

		private string m_wineUid = Constants.EMPTY_UID;

		#endregion
	}
}
