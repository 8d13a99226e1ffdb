/*
 * A combo box listing object types with French captions. The constructor builds the fixed type
 * list, CreateItems copies it into Items and selects the first entry, and Selected maps the
 * selected index back to its ObjectType.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using MibeTo.Mobile.Framework;

namespace MibeTo.Mobile.Application.Component {
	/// <summary>
	/// Summary description for ObjectTypeComboBox.
	/// </summary>
	public class ObjectTypeComboBox: ComboBox
	{
		private ObjectTypeItemCollection m_list=new ObjectTypeItemCollection();
		
		internal ObjectTypeComboBox()
		{
			CreateList();
		}

		private void CreateList()
		{
			m_list.Add( new ObjectTypeItem( ObjectType.Country, "Pays" ) );
			m_list.Add( new ObjectTypeItem( ObjectType.Region, "Région" ) );
			m_list.Add( new ObjectTypeItem( ObjectType.GrapeVariety, "Cépage" ) );
			m_list.Add( new ObjectTypeItem( ObjectType.AppellationOrigine, "Appellation" ) );
			m_list.Add( new ObjectTypeItem( ObjectType.Category, "Catégorie" ) );
			m_list.Add( new ObjectTypeItem( ObjectType.Bottle, "Bouteille" ) );
			m_list.Add( new ObjectTypeItem( ObjectType.Ranking, "Classement" ) );
			m_list.Add( new ObjectTypeItem( ObjectType.Supplier, "Fournisseur" ) );
			m_list.Add( new ObjectTypeItem( ObjectType.Owner, "Propriétaire" ) );
		}
		
		public void CreateItems()
		{
			// Appends without clearing Items, so a second call adds the entries again; Selected
			// relies on Items matching m_list position by position.
			for( int i=0; i<m_list.Count; i++ )
			{
				this.Items.Add( m_list[i] );
			}

			SelectedIndex=0;
		}

		public ObjectType Selected
		{
			get
			{
				// Throws when nothing is selected, for instance before CreateItems has run.
				if( this.SelectedIndex==-1 )
				{
					throw new ApplicationException( "SelectedIndex == -1" );
				}

				return m_list[this.SelectedIndex].Type;
			}
		}
	}
}
