using System;
using System.Text;

namespace MibeTo.Mobile.Framework
{
	/// <summary>
	/// Define a note
	/// </summary>
	public class Note : BaseObject, IIndexContainer
	{
		private string m_wineUid = Constants.EMPTY_UID;
		/// <summary>
		/// Both times are set at construction; Load replaces them.
		/// </summary>
		private DateTime m_creationTime = DateTime.Now;
		private DateTime m_updatedTime = DateTime.Now;
		private string m_name = string.Empty;
		private string m_tastingWith = string.Empty;
		private string m_comment = string.Empty;
		/// <summary>
		/// Scores start at 1, so a new note averages 1.
		/// </summary>
		private byte m_visualNote = 1;
		private string m_visualComment = string.Empty;
		private byte m_olfactiveNote = 1;
		private string m_olfactiveComment = string.Empty;
		private byte m_gustatoryNote = 1;
		private string m_gustatoryComment = string.Empty;
		private string m_gustatoryComment2 = string.Empty;
		private string m_followingDay = string.Empty;
		private byte m_pai = 0;
		private string m_components = string.Empty;
		private CarafageType m_carafage = CarafageType.Zero;
		private VisualIntensityType m_visualIntensity = VisualIntensityType.None;
		private VisualColorType m_visualColor = VisualColorType.None;
		private OlfactiveIntensityType m_olfactiveIntensity = OlfactiveIntensityType.None;
		private MatterType m_matter = MatterType.None;
		private HarmonizeType m_harmonize = HarmonizeType.None;
		private AromaticType m_aromatic = AromaticType.None;
		private AromaticType m_finalAromatic = AromaticType.None;
		private DominantType m_dominant = DominantType.None;
		private SkeletonType m_skeleton = SkeletonType.None;
		private ComplexityType m_complexity = ComplexityType.None;
		private OlfDominantType m_olfDominant = OlfDominantType.None;

		private byte m_redX = 0;
		private byte m_redY = 0;
		private byte m_whiteX = 0;
		private byte m_whiteY = 0;
		/// <summary>
		/// Reserved bytes default to 1 and are read and written unchanged, so the record keeps its
		/// fixed length.
		/// </summary>
		private byte reserveForUse = 1;
		private byte reserveForUse2 = 1;
		private byte reserveForUse3 = 1;
		private byte reserveForUse4 = 1;
		private byte reserveForUse5 = 1;
		private byte reserveForUse6 = 1;

		/// <summary>
		/// Initialize the object
		/// </summary>
		internal Note()
		{
		}

		/// <summary>
		/// Get the average note
		/// </summary>
		public byte Average
		{
			// The sum over 3 is rounded by Convert.ToByte: 3, 4 and 4 give 3.67, so 4. The sum is
			// at most 765, so the result always fits a byte.
			get{return Convert.ToByte((double)(m_gustatoryNote + m_visualNote + m_olfactiveNote) / 3);}
		}

		/// <summary>
		/// Get or set yhe red x coordinate
		/// </summary>
		public byte RedXCoordinate
		{
			get{return m_redX;}
			set
			{
				m_redX = value;
				// Every setter marks the note as updated, even when the value is unchanged.
				SetState(ObjectState.Update);
			}
		}

		/// <summary>
		/// Get or set yhe red y coordinate
		/// </summary>
		public byte RedYCoordinate
		{
			get{return m_redY;}
			set
			{
				m_redY = value;
				SetState(ObjectState.Update);
			}
		}

		/// <summary>
		/// Get or set yhe white x coordinate
		/// </summary>
		public byte WhiteXCoordinate
		{
			get{return m_whiteX;}
			set
			{
				m_whiteX = value;
				SetState(ObjectState.Update);
			}
		}

		/// <summary>
		/// Get or set yhe white y coordinate
		/// </summary>
		public byte WhiteYCoordinate
		{
			get{return m_whiteY;}
			set
			{
				m_whiteY = value;
				SetState(ObjectState.Update);
			}
		}
		
		/// <summary>
		/// Get or set yhe field
		/// </summary>
		public AromaticType FinalAromatic
		{
			get{return m_finalAromatic;}
			set
			{
				m_finalAromatic = value;
				SetState(ObjectState.Update);
			}
		}

		/// <summary>
		/// Get or set yhe field
		/// </summary>
		public OlfDominantType OlfDominant
		{
			get{return m_olfDominant;}
			set
			{
				m_olfDominant = value;
				SetState(ObjectState.Update);
			}
		}

		/// <summary>
		/// Get or set yhe field
		/// </summary>
		public ComplexityType Complexity
		{
			get{return m_complexity;}
			set
			{
				m_complexity = value;
				SetState(ObjectState.Update);
			}
		}
		/// <summary>
		/// Get or set yhe field
		/// </summary>
		public SkeletonType Skeleton
		{
			get{return m_skeleton;}
			set
			{
				m_skeleton = value;
				SetState(ObjectState.Update);
			}
		}
		/// <summary>
		/// Get or set yhe field
		/// </summary>
		public DominantType Dominant
		{
			get{return m_dominant;}
			set
			{
				m_dominant = value;
				SetState(ObjectState.Update);
			}
		}
		/// <summary>
		/// Get or set yhe field
		/// </summary>
		public AromaticType Aromatic
		{
			get{return m_aromatic;}
			set
			{
				m_aromatic = value;
				SetState(ObjectState.Update);
			}
		}
		/// <summary>
		/// Get or set yhe field
		/// </summary>
		public HarmonizeType Harmonize
		{
			get{return m_harmonize;}
			set
			{
				m_harmonize = value;
				SetState(ObjectState.Update);
			}
		}
		/// <summary>
		/// Get or set yhe field
		/// </summary>
		public MatterType Matter
		{
			get{return m_matter;}
			set
			{
				m_matter = value;
				SetState(ObjectState.Update);
			}
		}
		/// <summary>
		/// Get or set yhe field
		/// </summary>
		public string Components
		{
			get{return m_components;}
			set
			{
				// The limit of 200 matches the width that Write pads to and Load reads. Change all
				// three together, as for every text field.
				this.m_components = Utils.EnsureString(value, 200);
				SetState(ObjectState.Update);
			}
		}
		/// <summary>
		/// Get or set yhe field
		/// </summary>
		public string Comment
		{
			get{return m_comment;}
			set
			{
				this.m_comment = Utils.EnsureString(value, 200);
				SetState(ObjectState.Update);
			}
		}
		/// <summary>
		/// Get or set yhe field
		/// </summary>
		public DateTime CreationTime
		{
			get{return m_creationTime;}
			set
			{
				m_creationTime = value;
				SetState(ObjectState.Update);
			}
		}
		/// <summary>
		/// Get or set yhe field
		/// </summary>
		public DateTime UpdatedTime
		{
			get{return m_updatedTime;}
			set
			{
				m_updatedTime = value;
				SetState(ObjectState.Update);
			}
		}
		
		
		
		/// <summary>
		/// Get or set yhe field
		/// </summary>
		public OlfactiveIntensityType OlfactiveIntensity
		{
			get{return m_olfactiveIntensity;}
			set
			{
				m_olfactiveIntensity = value;
				SetState(ObjectState.Update);
			}
		}
		/// <summary>
		/// Get or set yhe field
		/// </summary>
		public VisualColorType VisualColor
		{
			get{return m_visualColor;}
			set
			{
				m_visualColor = value;
				SetState(ObjectState.Update);
			}
		}
		/// <summary>
		/// Get or set yhe field
		/// </summary>
		public VisualIntensityType VisualIntensity
		{
			get{return m_visualIntensity;}
			set
			{
				m_visualIntensity = value;
				SetState(ObjectState.Update);
			}
		}
		/// <summary>
		/// Get or set yhe field
		/// </summary>
		public CarafageType Carafage
		{
			get{return m_carafage;}
			set
			{
				m_carafage = value;
				SetState(ObjectState.Update);
			}
		}

		/// <summary>
		/// Get or set the wine associated to the note
		/// </summary>
		public Wine Wine
		{
			get
			{
				// EMPTY_UID means no wine. Otherwise the wine is looked up in the cellar on every
				// read.
				if (m_wineUid == Constants.EMPTY_UID)
				{
					return null;
				}
				return (Wine)Cellar.Get((ushort)ObjectType.Wine, m_wineUid);
			}
			set
			{
				if (value == null)
				{
					// Null is stored as EMPTY_UID, which the getter maps back to null.
					m_wineUid = Constants.EMPTY_UID;
				}
				else
				{
					m_wineUid = value.SystemUID;
				}
				SetState(ObjectState.Update);
			}
		}

		/// <summary>
		/// Get or set the following day
		/// </summary>
		public string FollowingDay
		{
			get{return m_followingDay;}
			set
			{
				// 100 matches the width of this field in Write and Load.
				m_followingDay = Utils.EnsureString(value, 100);
				SetState(ObjectState.Update);
			}
		}

		/// <summary>
		/// Get or set the pai
		/// </summary>
		public byte Pai
		{
			get{return m_pai;}
			set
			{
				m_pai = value;
				SetState(ObjectState.Update);
			}
		}

		/// <summary>
		/// Send the note to the delete queue
		/// </summary>
		public void SendToDeleteQueue()
		{
			// Only sets the state; nothing is removed here.
			SetState(ObjectState.Delete);
		}

		/// <summary>
		/// Get or set the name
		/// </summary>
		public string Name
		{
			get{return m_name;}
			set
			{
				// 30 matches the width of the name field in Write and Load.
				m_name = Utils.EnsureString(value, 30);
				SetState(ObjectState.Update);
			}
		}

		/// <summary>
		/// Get or set the tasting companions
		/// </summary>
		public string TastingWith
		{
			get{return m_tastingWith;}
			set
			{
				m_tastingWith = Utils.EnsureString(value, 200);
				SetState(ObjectState.Update);
			}
		}

		/// <summary>
		/// Get or set the appearance
		/// </summary>
		public string VisualComment
		{
			get{return m_visualComment;}
			set
			{
				m_visualComment = Utils.EnsureString(value, 200);
				SetState(ObjectState.Update);
			}
		}

		/// <summary>
		/// Get or set the nose
		/// </summary>
		public string OlfactiveComment
		{
			get{return m_olfactiveComment;}
			set
			{
				m_olfactiveComment = Utils.EnsureString(value, 200);
				SetState(ObjectState.Update);
			}
		}

		/// <summary>
		/// Get or set the taste comment
		/// </summary>
		public string GustatoryComment
		{
			get{return m_gustatoryComment;}
			set
			{
				m_gustatoryComment = Utils.EnsureString(value, 200);
				SetState(ObjectState.Update);
			}
		}

		/// <summary>
		/// Get or set the taste comment
		/// </summary>
		public string GustatoryComment2
		{
			get{return m_gustatoryComment2;}
			set
			{
				m_gustatoryComment2 = Utils.EnsureString(value, 200);
				SetState(ObjectState.Update);
			}
		}

		/// <summary>
		/// Get or set the taste note
		/// </summary>
		public byte GustatoryNote
		{
			get{return m_gustatoryNote;}
			set
			{
				m_gustatoryNote = value;
				SetState(ObjectState.Update);
			}
		}

		/// <summary>
		/// Get or set the nose note
		/// </summary>
		public byte OlfactiveNote
		{
			get{return m_olfactiveNote;}
			set
			{
				m_olfactiveNote = value;
				SetState(ObjectState.Update);
			}
		}

		/// <summary>
		/// Get or set the appearance note
		/// </summary>
		public byte VisualNote
		{
			get{return m_visualNote;}
			set
			{
				m_visualNote = value;
				SetState(ObjectState.Update);
			}
		}

		public override ObjectType ObjectType
		{
			get{return ObjectType.Note;}
		}

		/// <summary>
		/// Get the record length
		/// </summary>
		public override ushort Length
		{
			// Must equal what Write adds after the base record: 20 for the two 10-character dates,
			// 1530 for the padded text fields, 26 single bytes, and the wine uid.
			get{return (ushort)(base.Length + 1580);}
		}

		/// <summary>
		/// Write the note
		/// </summary>
		/// <param name="manager">The byte manager</param>
		/// <returns>True if written with succes</returns>
		internal override bool Write(BytesManager manager)
		{
			// Field order and widths must mirror Load exactly. Reordering or resizing any field
			// breaks records already stored.
			base.Write(manager);
			manager.Write(m_wineUid);
			manager.Write(DateTimeUtility.Get(m_creationTime));
			manager.Write(DateTimeUtility.Get(m_updatedTime));
			// PadRight only lengthens, so the setter limits are what keep each field at its width.
			manager.Write(m_name.PadRight(30, ' '));
			manager.Write(m_tastingWith.PadRight(200, ' '));
			manager.Write(m_comment.PadRight(200, ' '));
			manager.Write(m_visualNote);
			manager.Write(m_visualComment.PadRight(200, ' '));
			manager.Write(m_olfactiveNote);
			manager.Write(m_olfactiveComment.PadRight(200, ' '));
			manager.Write(m_gustatoryNote);
			manager.Write(m_gustatoryComment.PadRight(200, ' '));
			manager.Write(m_gustatoryComment2.PadRight(200, ' '));
			manager.Write(m_followingDay.PadRight(100, ' '));
			manager.Write(m_pai);
			manager.Write(m_components.PadRight(200, ' '));			
			
			// Each enum is written as one byte; their byte underlying types make the cast
			// lossless.
			manager.Write((byte)m_carafage);
			manager.Write((byte)m_visualIntensity);
			manager.Write((byte)m_visualColor);
			manager.Write((byte)m_olfactiveIntensity);
			manager.Write((byte)m_matter);
			manager.Write((byte)m_harmonize);
			manager.Write((byte)m_aromatic);
			manager.Write((byte)m_finalAromatic);
			manager.Write((byte)m_dominant);
			manager.Write((byte)m_skeleton);
			manager.Write((byte)m_complexity);
			manager.Write((byte)m_olfDominant);

			manager.Write(m_redX);
			manager.Write(m_redY);
			manager.Write(m_whiteX);
			manager.Write(m_whiteY);
			manager.Write(this.reserveForUse);
			manager.Write(this.reserveForUse2);
			manager.Write(this.reserveForUse3);
			manager.Write(this.reserveForUse4);
			manager.Write(this.reserveForUse5);
			manager.Write(this.reserveForUse6);
			
			return true;
		}

		/// <summary>
		/// Load the note
		/// </summary>
		/// <param name="manager">The byte manager</param>
		/// <returns>True if loaded with succes</returns>
		internal override bool Load(BytesManager manager)
		{
			base.Load(manager);
			// Reads the fields back in the same order and widths as Write.
			m_wineUid = manager.GetString(Constants.KEY_LENGTH);
			m_creationTime = DateTimeUtility.Get(manager.GetString(10));
			m_updatedTime = DateTimeUtility.Get(manager.GetString(10));
			m_name = manager.GetString(30);
			m_tastingWith = manager.GetString(200);
			m_comment = manager.GetString(200);
			m_visualNote = manager.GetByte();
			m_visualComment = manager.GetString(200);
			m_olfactiveNote = manager.GetByte();
			m_olfactiveComment = manager.GetString(200);
			m_gustatoryNote = manager.GetByte();
			m_gustatoryComment = manager.GetString(200);
			m_gustatoryComment2 = manager.GetString(200);
			m_followingDay = manager.GetString(100);
			m_pai = manager.GetByte();
			m_components = manager.GetString(200);			
			
			// Any byte value is cast as is, including ones with no named member.
			m_carafage = (CarafageType)manager.GetByte();
			m_visualIntensity = (VisualIntensityType)manager.GetByte();
			m_visualColor = (VisualColorType)manager.GetByte();
			m_olfactiveIntensity = (OlfactiveIntensityType)manager.GetByte();
			m_matter = (MatterType)manager.GetByte();
			m_harmonize = (HarmonizeType)manager.GetByte();
			m_aromatic = (AromaticType)manager.GetByte();
			m_finalAromatic = (AromaticType)manager.GetByte();
			m_dominant = (DominantType)manager.GetByte();
			m_skeleton = (SkeletonType)manager.GetByte();
			m_complexity = (ComplexityType)manager.GetByte();
			m_olfDominant = (OlfDominantType)manager.GetByte();

			m_redX = manager.GetByte();
			m_redY = manager.GetByte();
			m_whiteX = manager.GetByte();
			m_whiteY = manager.GetByte();
			this.reserveForUse = manager.GetByte();
			this.reserveForUse2 = manager.GetByte();
			this.reserveForUse3 = manager.GetByte();
			this.reserveForUse4 = manager.GetByte();
			this.reserveForUse5 = manager.GetByte();
			this.reserveForUse6 = manager.GetByte();			
			
			return true;
		}

		/// <summary>
		/// The raw wine uid, EMPTY_UID when unset, without a cellar lookup.
		/// </summary>
		public string ForeignKey
		{
			get{return m_wineUid;}
		}
	}
}
