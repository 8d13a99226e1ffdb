using System;
using System.IO;

namespace MibeTo.Mobile.Framework.Factory {
	internal class ObjectFinder {

		/// <summary>
		/// index.Offset points at the object data. The 2 bytes just before it hold the record
		/// length.
		/// </summary>
		public static bool FindAndLoad(BaseObject obj, Index index) {
			
			FileStream fs = new FileStream(obj.Cellar.FilePath, FileMode.Open, FileAccess.Read);
			try {
				// on recule le curseur de 2 bytes pour atteindre la longeur de l'objet
				long position = index.Offset;
				position -= 2;
				fs.Seek(position, SeekOrigin.Begin);
				// lit la longeur de l'objet
				ushort size = 0;

				byte[] bsize = new byte[2];
				fs.Read(bsize, 0, 2);
				// A zero length leaves obj untouched, yet the method still returns true.
				size = BitConverter.ToUInt16(bsize, 0);
				// si plus grand que zero, on a trouvé un objet utilisable
				if (size > 0) {
					// créer un tableau avec la taille de celui-ci
					byte[] data = new byte[size];
					// lit le buffer afin de le charger en mémoire
					fs.Read(data, 0, data.Length);
					// The object came from the file, so it gets its Offset and state None to avoid
					// being saved again.
					BytesManager bm = new BytesManager(data);
					// on le charge
					obj.Load(bm);
					// on sauvegarde l'offset afin de connaitre l'emplacement de l'objet dans le fichier cellar
					obj.Offset = index.Offset;
					// on indique que l'objet n'a pas besoin de se sauver, il vient du cellar
					obj.SetToNone();
					bm = null;
				}
			} finally {
				fs.Close();
			}
			fs = null;
			return true;
		}
	}
}
