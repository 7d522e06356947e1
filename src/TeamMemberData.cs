/*
 * One team member's name, two ids, gender and level behind read-only properties, which round-trip
 * through a comma-separated string. After construction, only SetSerializbleString changes the
 * values.
 */
using UnityEngine;

[System.Serializable]
public struct TeamMemberData {
   private string name;
   private int r_id;
   private int p_id;
   private int gender;
   private int level;
   
   public TeamMemberData(string _name, int rid, int pid, int _gender, int _level){
      name = _name;
      r_id = rid;
      p_id = pid;
      gender = _gender;
      level = _level;
   }
   
   public string Name {
      get { return name; }
   }
   
   public int R_id {
      get { return r_id; }
   }

   public int P_id {
      get { return p_id; }
   }

   public int Gender {
      get { return gender; }
   }

   public int Level {
      get { return level; }
   }
   
   /// <summary>
   /// Writes the fields in the order name, r_id, p_id, gender, level, for example "Hero,3,17,1,42".
   /// A comma inside the name would shift every later field when read back.
   /// </summary>
   public string GetSerializbleString() {
      return string.Format( "{0},{1},{2},{3},{4}"		, 
         name,
         r_id,
         p_id,
         gender,
         level
      );
   }
   
   /// <summary>
   /// Needs at least five comma-separated parts: fewer throws IndexOutOfRangeException, non-numeric
   /// parts throw FormatException from int.Parse, and extra parts are ignored. As a struct method,
   /// calling it on a copy leaves the original unchanged.
   /// </summary>
   public void SetSerializbleString( string data ) {
      string[] s = data.Split (',');
      name = s [0];
      r_id = int.Parse (s [1]);
      p_id = int.Parse (s [2]);
      gender = int.Parse (s [3]);
      level = int.Parse (s [4]);
   }
}
