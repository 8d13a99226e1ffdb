using System;
using System.Collections;
namespace MibeTo.Mobile.Framework
{
	/// <summary>
	/// Permet de gérer une liste de travail pour les rangements
	/// </summary>
	public sealed class RackItemWorkqueue
	{
		/// <summary>
		/// Created on demand by Wine.RackItemWorkqueue. Every change notification is raised on this
		/// wine.
		/// </summary>
		internal RackItemWorkqueue(Wine wine)
		{
			m_wine = wine;
		}

		/// <summary>
		/// Définit le type d'action à effectuer sur un stockage (RackItem) d'un vin
		/// </summary>
		/// <param name="type">Action à effectuer</param>
		/// <param name="target">Stockage (RackItem) cible</param>
		public void Set(WorkqueueItemType type, RackItem target)
		{
			// None is ignored and raises no notification.
			if(type == WorkqueueItemType.None)
				return;
			
			// A request already queued for the same type and slot is ignored, so the list holds at
			// most one entry per pair.
			if(this.Get(type,target) != null)
				return;

			if(type == WorkqueueItemType.Add)
			{
				// An Add cancels a pending Remove for the same slot, so one slot never has both
				// requests queued.
				Remove(WorkqueueItemType.Remove, target);
				m_list.Add(new RackItemWorkqueueItem(target,type));
			}
			else if(type == WorkqueueItemType.Remove)
			{
				// A Remove likewise cancels a pending Add for the same slot.
				Remove(WorkqueueItemType.Add, target);
				m_list.Add(new RackItemWorkqueueItem(target,type));
			}
            

			// Raised once per accepted request. A duplicate or a None request returns before this
			// point.
			m_wine.FirePropertyChange("RackItemWorkqueue");
		}
        

		/// <summary>
		/// Enlève l'action qui portait sur un stockage d'un vin (RackItem)
		/// </summary>
		/// <param name="type">Action à supprimer (il suffit</param>
		/// <param name="target">Stockage cible</param>
		public void Remove(WorkqueueItemType type, RackItem target)
		{
			// Stops at the first match. Set keeps pairs unique, so there is never a second one. No
			// match leaves the list unchanged and raises no notification.
			for(int i = 0;i<m_list.Count;i++)	
			{
				RackItemWorkqueueItem rwi = (RackItemWorkqueueItem)m_list[i];
				if(rwi.ItemType == type)
				{
							if(target == rwi.Item)
							{
								m_list.RemoveAt(i);
								break;
							}
				}
			}
		}

		/// <summary>
		/// Retourne l'item d'un type particulier trouvé sur un vin
		/// </summary>
		/// <param name="type">Type d'item recherché</param>
		/// <param name="target">Stockage recherché</param>
		/// <returns>Un item précis ( ou null si non trouvé)</returns>
		public RackItemWorkqueueItem Get(WorkqueueItemType type, RackItem target)
		{

			// Returns the first entry whose type and slot compare equal with ==.
			for(int i = 0;i<m_list.Count;i++)	
			{
				RackItemWorkqueueItem rwi = (RackItemWorkqueueItem)m_list[i];
				if(rwi.ItemType == type)
				{
					if(rwi.Item == target)
					{
						return rwi;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Obtient un item de la liste de travail
		/// </summary>
		/// <param name="index">Indice</param>
		public RackItemWorkqueueItem this[int index]
		{
			get{return (RackItemWorkqueueItem)m_list[index];}
		}

		/// <summary>
		/// Obtient le nombre d'items de la liste de travail
		/// </summary>
		public int Count
		{
			get{return m_list.Count;}
		}

		#region Apply

		/// <summary>
		/// Permet de valider les actions dûes à la session de travail
		/// </summary>
		/// <param name="addToSyncQueue">true permet d'envoyer les bases de rangements dans la queue de synchro, false indique de ne rien faire</param>
		/// <remarks>Un enregistrement physique est effectué dans la base de données</remarks>
		public void Apply(bool addToSyncQueue)
		{
			int i;
            
			// Requests are applied in the order they were queued.
			for(i = 0;i<m_list.Count;i++)
			{
				RackItemWorkqueueItem wqi = (RackItemWorkqueueItem)m_list[i];
				if(wqi.ItemType == WorkqueueItemType.Add)
				{
					// The wine is assigned before SendToSyncQueue and Save, so both see the new
					// owner.
					wqi.Item.Wine = m_wine;
					if(addToSyncQueue)
						wqi.Item.SendToSyncQueue();
					wqi.Item.Save();

					// The check keeps RackItems free of duplicates when a slot is already
					// attached.
					if(!m_wine.RackItems.Contains(wqi.Item))
						m_wine.RackItems.Add(wqi.Item);
				}
				else if(wqi.ItemType == WorkqueueItemType.Remove)
				{
					// The link is cleared before saving, so the stored slot no longer points to
					// this wine.
					wqi.Item.Wine = null;
					if(addToSyncQueue)
						wqi.Item.SendToSyncQueue();
					wqi.Item.Save();
					m_wine.RackItems.Remove(wqi.Item);
				}
				
			}
			// The racks are collected before Clear, because GetRacks reads the pending list.
			m_wine.FirePropertyChange("RackItems");
			
			ObjectCollection collRack = this.GetRacks();
			for(i=0;i<collRack.Count;i++)
			{
				
				((Rack)collRack[i]).FireChange();
			}
			collRack = null;
			// Clearing last prevents a second Apply from replaying the same requests.
			Clear();
		}
		#endregion
		#region Wine

		/// <summary>
		/// Obtient le vin sur lequel on opère
		/// </summary>
		public Wine Wine
		{
			get{return m_wine;}
		}
		#endregion
		#region Clear

		/// <summary>
		/// Permet de faire disparaître toutes les demandes
		/// </summary>
		public void Clear()
		{
			m_list.Clear();
		}
		#endregion
        


		#region GetRacks

		/// <summary>
		/// Permet d'obtenir un ensemble de rangements trouvés lors de la définition des états
		/// </summary>
		public ObjectCollection GetRacks()
		{
			// Holds one entry per distinct parent rack, in the order first met.
			ObjectCollection oc = new ObjectCollection((ushort)ObjectType.Rack);
			
			for(int i = 0;i<m_list.Count;i++)
			{
				RackItemWorkqueueItem rwi = (RackItemWorkqueueItem)m_list[i];
				if(!oc.Contains(rwi.Item.Parent))
					oc.Add(rwi.Item.Parent);
			}
			return oc;

		}
		#endregion

		#region GetAt
		/// <summary>
		/// Permet d'obtenir l'ensemble des éléments (rangement) à une position dans le tableau
		/// </summary>
		/// <param name="rack">Rangement contenant les emplacements</param>
		public ObjectCollection GetAt(Rack rack)
		{
			ObjectCollection oc = new ObjectCollection((ushort)ObjectType.RackItem);
			for(int i = 0;i<m_list.Count;i++)
			{
				RackItemWorkqueueItem rwi = (RackItemWorkqueueItem)m_list[i];
				// Only pending additions in this rack that are not yet among the wine's RackItems.
				if(rwi.Item.Parent == rack && rwi.ItemType == WorkqueueItemType.Add
						&& !m_wine.RackItems.Contains(rwi.Item))
				{
					oc.Add(rwi.Item); 
				}
			}
			return oc;
		}
		#endregion

		#region GetAt(RackItem)

		/// <summary>
		/// Permet d'obtenir l'action à effectuer sur un RackItem
		/// </summary>
		/// <param name="item">RackItem ciblé</param>
		/// <returns>WorkqueueItemType de l'élément cible</returns>
		public WorkqueueItemType GetAt(RackItem item)
		{
			// Gives the type of the first entry for the slot, or None when the slot is not queued.
			for(int i = 0;i<m_list.Count;i++)
			{
				RackItemWorkqueueItem rwi = (RackItemWorkqueueItem)m_list[i];
				if(rwi.Item == item)
				{
					return rwi.ItemType;
				}
			}

			return WorkqueueItemType.None;
		}
		#endregion

		#region GetUnpresents

		/// <summary>
		/// Permet d'obtenir le nombre d'élément dans le tableau qui occupent actuellement cette position et qui ne sont pas attribués au vin en mémoire
		/// </summary>
		/// <param name="rack">Rangement à tester</param>
		public int GetUnpresents(Rack rack)
		{
			int count = 0;
			for(int i = 0;i<m_list.Count;i++)
			{
				RackItemWorkqueueItem rwi = (RackItemWorkqueueItem)m_list[i];
				// Same filter as GetAt(Rack), so the result always equals GetAt(rack).Count.
				if(rwi.Item.Parent == rack && rwi.ItemType == WorkqueueItemType.Add
						&& !m_wine.RackItems.Contains(rwi.Item))
				{
					count += 1; 
				}
			}
			return count;
		}
		#endregion


		#region " Fields "
		private ArrayList m_list = new ArrayList();
		private Wine m_wine = null;

		#endregion
	}
}
