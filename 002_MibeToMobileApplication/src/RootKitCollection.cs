/*
 * Append-only list of IRootKit objects read by index. The indexer reads the ArrayList directly, so
 * an index outside 0..Count-1 throws ArgumentOutOfRangeException.
 */
using System.Collections;

namespace MibeTo.Mobile.Application
{
	/// <summary>
	/// L'ensemble des IRootKit
	/// </summary>
	internal sealed class RootKitCollection
	{
		private ArrayList m_list = new ArrayList();

		#region Constructeur
		internal RootKitCollection()
		{
		}
		#endregion

		#region Propriétés
		internal int Count
		{
			get { return this.m_list.Count; }
		}

		internal IRootKit this[int index]
		{
			get 
			{
				return (IRootKit)m_list[index];
			}
		}
		#endregion

		#region Methodes
		internal void Add(IRootKit rootKit)
		{
			m_list.Add(rootKit);
		}
		#endregion
	}
}
