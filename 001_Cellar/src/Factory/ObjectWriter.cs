using System.IO;

namespace MibeTo.Mobile.Framework.Factory {
	internal class ObjectWriter {

		/// <summary>
		/// New appends code, length and data. Update seeks to Offset and overwrites the data in
		/// place. Delete zeroes the code and keeps the length. None writes nothing.
		/// </summary>
		public static void Write(ushort code, BaseObject obj) {
			// écriture ou mise à jours?
			FileMode openMode = FileMode.Append;
			if (obj.State == ObjectState.Update || obj.State == ObjectState.None || obj.State == ObjectState.Delete) {
				openMode = FileMode.Open;
			}
			// FileMode.Append only accepts FileAccess.Write. Seeking states need ReadWrite.
			FileAccess access = (openMode == FileMode.Append) ? FileAccess.Write : FileAccess.ReadWrite;
			// on vas écrire dans le fichier de la cellar
			FileStream fs = new FileStream(obj.Cellar.FilePath, openMode, access);
			try {
				BytesManager bm = null;
				// si c'est un nouvel objet on écrit le code et la longeur de celui-ci
				if (obj.State == ObjectState.New) {
					// on créer un gestionnaire de bytes - contient le code et la longeur de l'objet
					bm = new BytesManager(4);
					// Code then length, 2 bytes each, fill the 4-byte buffer.
					bm.Write(code);
					bm.Write(obj.Length);
					// on écrit dans le fichier
					fs.Write(bm.GetBytes(), 0, bm.GetBytes().Length);
				}
					// si on supprime l'objet ...
				else if (obj.State == ObjectState.Delete) {
					// déplacement à l'offset de l'objet - 4 bytes
					fs.Seek(obj.Offset - 4, SeekOrigin.Begin);
					// on créer un gestionnaire de bytes - contient le code et la longeur de l'objet
					bm = new BytesManager(4);
					// Code 0 marks a deleted record. Keeping the length lets readers skip over the
					// slot.
					bm.Write((ushort)0);
					bm.Write(obj.Length);
					// on écrit dans le fichier
					fs.Write(bm.GetBytes(), 0, bm.GetBytes().Length);
				}
					// on déplace la tête de lecture au début de l'object sans tenir compte du code et de sa longeur (offset -4)
				else {
					// The header is not rewritten, so an update needs obj.Length equal to the
					// length stored when the record was created.
					fs.Seek(obj.Offset, SeekOrigin.Begin);
				}
				// si l'objet contient quelque chose - ne pas tenir compte des objets flags
				if (obj.Length > 0 && obj.State != ObjectState.Delete && obj.State != ObjectState.None) {
					// calcul de l'offset
					obj.Offset = fs.Position;
					// on créer un gestionnaire d'octets pour contenir les données de l'objet
					bm = new BytesManager(obj.Length);
					// Offset is taken just after the header. ObjectFinder expects the length in
					// the 2 bytes before it.
					obj.Write(bm);
					// on écrit les données dans le fichier
					fs.Write(bm.GetBytes(), 0, bm.GetBytes().Length);
				}
				// l'objet ne nécessite plus de sauvegarde - il aura changé
				obj.SetToNone();
			} finally {
				// fermeture du fichier
				fs.Close();
			}
		}

		/// <summary>
		/// The header record always sits at the file start. Unlike Write, state None here still
		/// rewrites the data at position 4.
		/// </summary>
		internal static void WriteHeader(ushort code, BaseObject obj) {
			// écriture ou mise à jours?
			FileMode openMode = FileMode.Append;
			if (obj.State == ObjectState.Update || obj.State == ObjectState.None) {
				openMode = FileMode.Open;
			}
			FileAccess access = (openMode == FileMode.Append) ? FileAccess.Write : FileAccess.ReadWrite;
			// on vas écrire dans le fichier de la cellar
			FileStream fs = new FileStream(obj.Cellar.FilePath, openMode, access);
			try {
				BytesManager bm = null;
				// si c'est un nouvel objet on écrit le code et la longeur de celui-ci
				if (obj.State == ObjectState.New) {
					// on créer un gestionnaire de bytes - contient le code et la longeur de l'objet
					bm = new BytesManager(4);
					bm.Write(code);
					bm.Write(obj.Length);
					// on écrit dans le fichier
					fs.Write(bm.GetBytes(), 0, bm.GetBytes().Length);
				}
				else {
					// déplacement après le code et la longeur de l'entête - 4 bytes
					fs.Seek(4, SeekOrigin.Begin);
				}

				// si l'objet contient quelque chose - ne pas tenir compte des objets flags
				if (obj.Length > 0) {
					// calcul de l'offset
					obj.Offset = fs.Position;
					// on créer un gestionnaire d'octets pour contenir les données de l'objet
					bm = new BytesManager(obj.Length);
					obj.Write(bm);
					// on écrit les données dans le fichier
					fs.Write(bm.GetBytes(), 0, bm.GetBytes().Length);
				}
				// l'objet ne nécessite plus de sauvegarde - il aura changé
				obj.SetToNone();
			} finally {
				// fermeture du fichier
				fs.Close();
			}
		}
	}
}
