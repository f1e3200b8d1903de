/*
 * Applies damage around a destroyed element and at a given cell. TakingDamageNearly lists the four
 * orthogonal neighbours whose main element has a takingDamage behavior accepting the nearly damage
 * type. TakingDamageDirect lowers the level of the layer-4 object in a cell and removes that
 * object from the field when its level reaches zero. It returns a level result recording the
 * initiator and a clone of the damaged object. The field is held in _field only during
 * TakingDamageNearly, where IsEffect reads it.
 */
using System;
using System.Collections.Generic;
using com.nova.core.utils;
using com.nova.core.gameEngine.gameObjects.behavior.concrete.takingDamage;
using com.nova.core.gameEngine.gameObjects.properties.concrete;
using com.nova.core.gameEngine.events.field;
using com.nova.core.gameEngine.events.field.destruction;
using com.nova.core.gameEngine.gameObjects;

namespace com.nova.core.gameEngine.field.destruction.damage
{
    class DamageController
    {
        public Field _field;
		
        public DamageController()
        {
            
        }

        
		/// <summary>
		/// Neighbours are checked left, right, up and down, so the returned points keep that order.
		/// IsEffect drops off-field neighbours; for example, for (0,0) only (1,0) and (0,1) can be
		/// returned.
		/// </summary>
		public List<Point> TakingDamageNearly( GameObjectPosition gop, Field field ) {
			List< Point > points = new List< Point >();
			_field = field;
			Point p;

			p = new Point(gop.Point.X - 1, gop.Point.Y);
			if (IsEffect(p)) {
				points.Add(p);
			}

			p = new Point(gop.Point.X + 1, gop.Point.Y);
			if (IsEffect(p)) {
				points.Add(p);
			}

			p = new Point(gop.Point.X, gop.Point.Y - 1);
			if (IsEffect(p)) {
				points.Add(p);
			}

			p = new Point(gop.Point.X, gop.Point.Y + 1);
			if (IsEffect(p)) {
				points.Add(p);
			}

			_field = null;
			return points;
		}
		
		private bool IsEffect( Point p ) {
			if ( p.X < 0 || p.X >= _field.Width ) {
				return false;
			}
			if ( p.Y < 0 || p.Y >= _field.Height ) {
				return false;
			}
			
			Cell cell = _field.GetCell( p );
			GameObject mainGo = cell.GetMainElement();
			// A main element without a takingDamage behavior is not affected.
			GOBTakingDamage gobTD = (GOBTakingDamage)mainGo.GetBehavior( "takingDamage" );
            if (gobTD == null)
            {
				return false;
            }
			if ( !gobTD.HasDamageType( "nearly" ) ) {
				return false;
			}
			return true;
		}
		
		/// <summary>
		/// The initiator is gop itself when point is gop's own cell or when the cell's main element
		/// has id e. Otherwise it stays null, and the overload below builds an initiator from a
		/// clone of the cell's main element.
		/// </summary>
		public ResultDestructionEffect TakingDamageDirect( Point point, GameObjectPosition gop, Field field ) {
            
            GameObject goc = field.GetCell(point).GetMainElement();
            GameObjectPosition initiator = null;
            if (Point.Equals(point, gop.Point))
            {
                initiator = gop;
            } else
              if (goc.BaseProperties.Id == "e") {
                initiator = gop;
            }
            return this.TakingDamageDirect(new GameObjectPosition(goc, point), field, initiator);
		}
		
		public ResultDestructionEffect TakingDamageDirect( GameObjectPosition gop, Field field, GameObjectPosition initiator = null) {
			
			ResultDestructionEffect resultEffect = null;

            
            GameObject go;
            Cell cell = field.GetCell(gop.Point);
            go = cell.GetObjectByLayer(4);
			// A cell with no layer-4 object, or whose layer-4 object has no level property, yields
			// null and is left unchanged.
			if ( go == null ) {
				return null;
			}
			GOPLevel ppt = (GOPLevel)go.GetProperty("level");
			if ( ppt == null ) {
				return null;
			}

            // Example: a level of 2 drops to 1 and the object stays; a level of 1 drops to 0 and
            // the object is removed from layer 4 just below.
            ppt.RemoveLevel();

            resultEffect = new ResultDestructionLevel(null, null);

            if (ppt.CurLevel == 0)
            {
                DestructHard.RemoveItemFromField(field, gop.Point, 4);
            }
            if (initiator == null && gop.GameObject != null)
            {
                initiator = new GameObjectPosition(gop.GameObject.CloneGamObject, gop.Point.ClonePoint);
            }
            resultEffect.AddInitiator(initiator);
            // The clone is taken after the level was lowered and the object possibly removed,
            // using the reference still held in go.
            resultEffect.AddGameObject(new GameObjectPosition(go.CloneGamObject, gop.Point.ClonePoint));
            return resultEffect;
		}
		
    }
}
