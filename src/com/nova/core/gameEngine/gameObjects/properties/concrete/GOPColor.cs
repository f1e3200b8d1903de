/*
 * Stores an object's colour as a string. A static helper extracts the colour digit from an object
 * id.
 */
using System.Collections.Generic;

namespace com.nova.core.gameEngine.gameObjects.properties.concrete
{
	public class GOPColor: GOProperty
	{
        /// <summary>
        /// The valid colours. "0" is accepted separately by GetColorById.
        /// </summary>
        public static readonly List<string> COLORS = new List<string>() { "1", "2", "3", "4", "5", "6"};
		private string _color;

		public GOPColor(string color): base(GOPNames.COLOR)
		{
			this._color = color;
		}

		/// <summary>
		/// Stores the number's decimal string, so 3 becomes "3".
		/// </summary>
		public GOPColor(int color): base(GOPNames.COLOR)
		{
			this._color = color.ToString();
		}

		#region Common_Static
		/// <summary>
		/// Takes the id's last character, which must parse as an integer and be either "0" or one
		/// of COLORS. "b4" gives "4", while "b7" and "bx" give null. The id "m5" is rejected before
		/// any of these checks.
		/// </summary>
		public static string GetColorById( string id )
		{
			if( id == "m5" )
			{
				return null;
			}
				
			string colorStr = id[ id.Length-1 ].ToString();
			
			int colorNum;
			bool x = int.TryParse( colorStr, out colorNum );
			if( !x )
			{
				return null;
			}

			if( colorStr == "0" )
			{
				return "0";
			}

			for (int i = 0; i < COLORS.Count; i++) 
			{
				if (COLORS [i].Equals (colorStr)) 
				{
					return colorStr;
				}
			}
			return null;
		}
		#endregion

		#region Override_METHODS_OR PROPERTIES
		public override object Clone ()
		{
			return new GOPColor (this.Color);
		}

		#endregion

		#region Getters_Setters
		public string Color
        {
            get
            {
                return this._color;
            }
        }

        public void SetColor(string newColor)
        {
            this._color = newColor;
        }
		#endregion
	}
}
