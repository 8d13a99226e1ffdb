using System;
using System.Collections;

namespace MibeTo.Mobile.Framework
{
	/// <summary>
	/// Session de travail au niveau des ventes d'une bouteille
	/// </summary>
	public sealed class PurchaseWorkqueue
	{

		internal PurchaseWorkqueue(Wine wine)
		{
			m_wine = wine;
		}

		/// <summary>
		/// Permet de valider les actions sur les ventes du vin courant
		/// </summary>
		/// <param name="addToSyncQueue">true permet d'envoyer les bases de rangements dans la queue de synchro, false indique de ne rien faire</param>
		/// <remarks>Un enregistrement physique est effectué dans la base de données</remarks>
		public void Apply(bool addToSyncQueue)
		{
			// Each request is applied once, since Clear empties the list afterwards.
			for(int i = 0;i<m_list.Count;i++)
			{
				PurchaseWorkqueueItem wqi = (PurchaseWorkqueueItem)m_list[i];
				if(wqi.ItemType == WorkqueueItemType.Add)
				{
					// An added sale is attached to this wine before it is saved.
					wqi.Item.Wine = m_wine;
					if(addToSyncQueue)
						wqi.Item.SendToSyncQueue();
					
					wqi.Item.Save();
					// This check keeps Purchases free of duplicates when the sale was already
					// attached.
					if(!m_wine.Purchases.Contains(wqi.Item))
					{
						m_wine.Purchases.Add(wqi.Item);
					}
				}
				else if(wqi.ItemType == WorkqueueItemType.Remove)
				{
					// A removed sale is detached and queued for deletion before its Save.
					wqi.Item.Wine = null;
					wqi.Item.SendToDeleteQueue();
					wqi.Item.Save();
					if(m_wine.Purchases.Contains(wqi.Item))
					{
						m_wine.Purchases.Remove(wqi.Item);
					}
				}	
			}
			// Purchases is re-sorted newest first after every batch. The comparer casts each
			// element, so the list must hold only PurchaseSales.
			m_wine.Purchases.Sort(new PurchaseSalesComparer());
			m_wine.FirePropertyChange("PurchaseWorkqueue");
			Clear();
		}

		public PurchaseWorkqueueItem this[int index]
		{
			get{return (PurchaseWorkqueueItem)m_list[index];}
		}
		/// <summary>
		/// Définit le type d'action à effectuer sur une vente d'un vin
		/// </summary>
		/// <param name="type">Action à effectuer</param>
		/// <param name="target">Vente sur laquel on opère</param>
		public void Set(WorkqueueItemType type, PurchaseSales target)
		{
			// None is ignored and raises no property change.
			if(type == WorkqueueItemType.None)
				return;
			
			// A repeated request for the same type and sale is ignored and raises no event.
			if(this.Get(type,target) != null)
				return;

			if(type == WorkqueueItemType.Add)
			{
				// An Add cancels a pending Remove for the same sale, and a Remove cancels a
				// pending Add. Each sale therefore has at most one entry, which GetType relies on.
				Remove(WorkqueueItemType.Remove, target);
				m_list.Add(new PurchaseWorkqueueItem(target,type));
			}
			else if(type == WorkqueueItemType.Remove)
			{
				Remove(WorkqueueItemType.Add, target);
				m_list.Add(new PurchaseWorkqueueItem(target,type));
			}
            

			m_wine.FirePropertyChange("PurchaseWorkqueue");
		}
  

		/// <summary>
		/// Enlève l'action qui portait sur une vente
		/// </summary>
		/// <param name="type">Action à supprimer (il suffit</param>
		/// <param name="target">Vente cible</param>
		public void Remove(WorkqueueItemType type, PurchaseSales target)
		{
			// Only the first matching entry is removed. Set never queues two entries with the same
			// type and sale.
			for(int i = 0;i<m_list.Count;i++)	
			{
				PurchaseWorkqueueItem wqi = (PurchaseWorkqueueItem)m_list[i];
				if(wqi.ItemType == type)
				{
					if(wqi.Item == target)
					{
						m_list.RemoveAt(i);
						break;
					}
				}
			}
		}

		/// <summary>
		/// Permet de savoir quel action a effectuer sur une vente d'un vin
		/// </summary>
		/// <param name="target">Vente d'un vin</param>
		public WorkqueueItemType GetType(PurchaseSales target)
		{
			for(int i = 0;i<m_list.Count;i++)	
			{
				PurchaseWorkqueueItem wqi = (PurchaseWorkqueueItem)m_list[i];
				// Sales are compared by reference. None is returned when the sale has no pending
				// request.
				if(wqi.Item == target)
				{
					return wqi.ItemType;
				}
			}

			return WorkqueueItemType.None;
		}

		public PurchaseWorkqueueItem Get(WorkqueueItemType type, PurchaseSales target)
		{
			for(int i = 0;i<m_list.Count;i++)	
			{
				PurchaseWorkqueueItem wqi = (PurchaseWorkqueueItem)m_list[i];
				if(wqi.ItemType == type)
				{
					if(wqi.Item == target)
					{
						return wqi;
					}
				}
			}
			return null;
		}

		
		/// <summary>
		/// Permet de faire disparaître toutes les demandes
		/// </summary>
		public void Clear()
		{
			m_list.Clear();
		}

		public int Count
		{
			get{return m_list.Count;}
		}

		public int ItemAdded
		{
			get{return 0;}
		}

		public int ItemRemoved
		{
			get{return 0;}
		}

		/// <summary>
		/// Vin sur laquelle on opère
		/// </summary>
		public Wine Wine
		{
			get{return m_wine;}
		}
		

		private Wine					m_wine		= null;
		private ArrayList				m_list		= new ArrayList();
	}
}
