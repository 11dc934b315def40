/*
 * State of one owned army unit: level, a string instance id, armyId, position, refine level, a
 * skills table and a removed value stored as an int. Every property passes straight through to its
 * backing field with no validation or change notification.
 */
using System;

namespace com.welnora.module.army {
	public class ArmyInfoModule {
        
        private int _level;
        public int level {
			get { return _level; }
			set { _level = value; }
		}


        private String _id;
        public String id {
			get { return _id; }
			set { _id = value; }
		}

		private int _armyId;
		public int armyId {
			get { return _armyId; }
			set { _armyId = value; }
		}

		private int _position;
		public int position {
			get { return _position; }
			set { _position = value; }
		}

		private int _refineLevel;
		public int refineLevel {
			get { return _refineLevel; }
			set { _refineLevel = value; }
		}

		/// <summary>
		/// A non-generic Hashtable that starts null until assigned; keys and values come back as
		/// object, so readers must cast them.
		/// </summary>
		private System.Collections.Hashtable _skills;
		public System.Collections.Hashtable skills {
			get { return _skills; }
			set { _skills = value; }
		}

		private int _removed;
		public int removed {
			get { return _removed; }
			set { _removed = value; }
		}
	}
}
