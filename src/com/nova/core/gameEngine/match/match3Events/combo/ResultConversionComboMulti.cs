/*
 * Field result recording a multi object paired with a combo object, together with the list of
 * object conversions this produced. initCombos sets the pair, and AddGameObject appends
 * conversions in call order.
 */
using System.Collections.Generic;

using com.nova.core.utils;
using com.nova.core.gameEngine.events.field;
using com.nova.core.gameEngine.events.field.conversion;
using com.nova.core.gameEngine.@field.destruction;
using com.nova.core.gameEngine.@field;

namespace com.nova.core.gameEngine.match.match3Events.combo
{
	public class ResultConversionComboMulti : com.nova.core.gameEngine.events.field.Result
	{
		private GameObjectPosition _multi;
		private GameObjectPosition _combo;

		/// <summary>
		/// Created empty in the constructor, so Objects is never null even before any conversion is
		/// added.
		/// </summary>
		private List<GameObjectConversion> _objects;

		public ResultConversionComboMulti (Field before, Field after) : base(before, after)
		{
			_objects = new List<GameObjectConversion> ();
		}

		public void initCombos (GameObjectPosition multi, GameObjectPosition combo)
		{
			_multi = multi;
			_combo = combo;
		}

		public void AddGameObject(GameObjectConversion gameObjectConversion)
		{
			_objects.Add (gameObjectConversion);
		}

		public List<GameObjectConversion> Objects { get { return _objects; } }
		public GameObjectPosition Multi { get { return _multi; } }
		public GameObjectPosition Combo { get { return _combo; } }
	}
}
