/*
 * Maps toolbar command types to GIF resource paths and loads each image through AppHelper.GetImage
 * once, keeping it in a hashtable keyed by path so later requests for the same command return the
 * same Image object. GetCommandImage picks the path; Get does the cache lookup and load.
 */
using MibeTo.Mobile.Framework;
using System;
using System.Drawing;
using Image = System.Drawing.Image;
using System.Collections;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;

namespace MibeTo.Mobile.Application
{
	/// <summary>
	/// Utilitaire pour la gestion d'images pour les command
	/// </summary>
	public class CommandImageUtility
	{
		#region Constantes

		private const string CMD_NAMESPACE		= "Command.";
		#endregion

		#region Variables

		/// <summary>
		/// Cache of loaded images keyed by resource path; entries are only added or replaced, never
		/// removed, so images stay referenced as long as this object.
		/// </summary>
		private Hashtable m_speedImage = new Hashtable();

		#endregion

		/// <summary>
		/// Constructeur de classe
		/// </summary>
		public CommandImageUtility()
		{
		}

		#region Méthodes Publiques

		/// <summary>
		/// Obtenir une image pour un type de comannde
		/// </summary>
		/// <param name="commandType">Type</param>
		/// <returns>Image</returns>
		public Image GetCommandImage(WindowCommandType commandType)
		{		
			// Command types with no branch below leave this null and never touch the cache.
			Image image = null;

			if ( commandType == WindowCommandType.Save )
			{
				image = Get("Command.save.gif");
			}
			else if ( commandType == WindowCommandType.Open )
			{
				image = Get("Command.open.gif");
			}
			else if ( commandType == WindowCommandType.NewWine )
			{
				image = Get("Command.newwine.gif");
			}
			else if ( commandType == WindowCommandType.Administration )
			{
				image = Get("Command.admin.gif");
			}
			else if ( commandType == WindowCommandType.Help )
			{
				image = Get("Command.help.gif");
			}
			else if ( commandType == WindowCommandType.MyCellar )
			{
				image = Get("Command.mycellar.gif");
			}
			else if ( commandType == WindowCommandType.NewCellar )
			{
				image = Get("Command.new.gif");
			}
			else if ( commandType == WindowCommandType.ZeroBottle )
			{
				image = Get("Command.zerobottle.gif");
			}
			else if ( commandType == WindowCommandType.Refresh )
			{
				image = Get("Command.refresh.gif");
			}
			else if ( commandType == WindowCommandType.GridPersonalize )
			{
				image = Get("Command.winelistperso.gif");
			}
			else if ( commandType == WindowCommandType.MenuItems )
			{
				image = Get("Command.menu.gif");
			}
			else if ( commandType == WindowCommandType.ZoomZoom )
			{
				image = Get("Command.zoomzoom.gif");
			}
			else if ( commandType == WindowCommandType.Tab )
			{
				image = Get("Command.tab.gif");
			}
			else if ( commandType == WindowCommandType.AdminRack )
			{
				image = Get("Command.adminrackicon.gif");
			} 
			else if ( commandType == WindowCommandType.Delete )
			{
				image = Get("Command.delete.gif");
			}

			return image;
		}
		#endregion

		private Image Get( string resourcePath )
		{
			Image image = null;

			// On a hit holding a stored null the load is retried and the result replaces the
			// entry; on a miss the loaded image, even if null, is added, so each path gets at most
			// one key.
			if ( m_speedImage.ContainsKey(resourcePath) == true )
			{
				image = (Image)m_speedImage[resourcePath];
				if ( image == null )
				{
					image = AppHelper.GetImage(resourcePath);
					m_speedImage[resourcePath] = image;
				}
			}
			else
			{
				image = AppHelper.GetImage(resourcePath);
				// Add throws on a duplicate key, which the ContainsKey check above rules out.
				m_speedImage.Add(resourcePath, image);	
			}

			return image;
		}

	}
}
