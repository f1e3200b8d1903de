/*
 * Holds the fixed identity data of a game object as a property registered under the name
 * "baseProperty". This data is id, name, type, figure, layer, life level and a reshuffle flag.
 * Both constructors go through init, and Clone builds a fresh copy from the getters. Only the id
 * can change afterwards, through ChangeIdForColor.
 */
using System;
using com.nova.core.gameEngine.gameObjects.properties;
using com.nova.core.gameEngine.gameObjects.properties.concrete;

namespace com.nova.core.gameEngine.gameObjects.properties
{
	public class GOBaseProperties: GOProperty
	{
		private string _id;
		private string _name;
		private string _type;
		private string _figure;
		private int _layer;
		private int _levelLife;
		private bool _reshuffle;

		public GOBaseProperties (string id, string name, string type, string figure, int layer, int levelLife, bool reshuffle): base("baseProperty")
		{
			init (id, name, type, figure, layer, levelLife, reshuffle);
		}

		/// <summary>
		/// Copy constructor. It reads every value through the source's getters.
		/// </summary>
		public GOBaseProperties( GOBaseProperties gobp ) : base( "baseProperty" )
		{
			init (gobp.Id, gobp.Name, gobp.Type, gobp.Figure, gobp.Layer, gobp.LevelLife, gobp.Reshuffle);
		}
		private void init(string id, string name, string type, string figure, int layer, int levelLife, bool reshuffle)
		{
			this._id = id;
			this._name = name;
			this._type = type;
			this._figure = figure;
			this._layer = layer;
			this._levelLife = levelLife;
			this._reshuffle = reshuffle;
		}

		public override object Clone ()
		{
			return new GOBaseProperties (this.Id, this.Name, this.Type, this.Figure, this.Layer, this.LevelLife, this.Reshuffle);
		}

		#region G-GameUnity

		internal bool ChangeIdForColor(string newColor)
		{	
			// The current id and the argument are each reduced to a colour digit by
			// GOPColor.GetColorById. If either has none, the id is left unchanged and false is
			// returned. Every occurrence of the old digit's character in the id is then replaced.
			// For example, id "a3" with "5" becomes "a5", and id "33" becomes "55".
			String currentColor = GOPColor.GetColorById( Id );
			if (currentColor == null) {
				return false;
			}
			newColor = GOPColor.GetColorById (newColor);
			if (newColor == null) {
				return false;
			}

			this._id = this._id.Replace(currentColor [0], newColor [0]);
			return true;
		}
		public override string Print()
		{
			// Pads the id to three characters for text output. "7" becomes " 7 " and "12" becomes
			// " 12". Ids of three or more characters are returned unchanged.
			string idInBoard;
			if( Id.Length == 1 )
			{
				idInBoard = " " + Id + " ";
			}
			else if( Id.Length == 2 )
			{
				idInBoard = " " + Id + "";
			}
			else
			{
				idInBoard = Id;
			}

			return idInBoard;
		}

		#endregion

		#region Geters
        public string Id
        {
            get
            {
                return this._id;
            }
        }
        public string Name
        {
            get
            {
                return this._name;
            }
        }
        public string Type
        {
            get
            {
                return this._type;
            }
        }
        public string Figure
        {
            get
            {
                return this._figure;
            }
        }
        public int Layer
        {
            get
            {
                return this._layer;
            }
        }
        public int LevelLife
        {
            get
            {
                return this._levelLife;
            }
        }
        public bool Reshuffle
        {
            get
            {
                return this._reshuffle;
            }
        }
		#endregion
	}
}
