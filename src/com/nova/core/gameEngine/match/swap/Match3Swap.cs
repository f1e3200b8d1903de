/*
 * Validates and performs one match-3 swap between two cells and returns a ResultSwap that
 * describes the outcome. Swap stores the points and field in fields that the helpers share.
 * SwapCheck resolves the cells before any helper reads them, then tries the combo-with-combo and
 * multi-ball rules before plain swaps, which need a trial combination. In CheckOnly mode the
 * result is reported as complete and nothing moves. Otherwise SwapDo exchanges the cells' main
 * elements and builds the result, and each step that refuses writes an incorrect result into _rs.
 */
using System;
using com.nova.core.gameEngine.gameObjects;
using com.nova.core.gameEngine.@field;
using com.nova.core.gameEngine.@field.destruction;
using com.nova.core.gameEngine.events.@field;
using com.nova.core.gameEngine.match.flows;
using com.nova.core.gameEngine.match.match3Events.events;
using com.nova.core.utils;
using com.nova.core.gameEngine.match.swap.swapCombo;

namespace com.nova.core.gameEngine.match.swap
{
	public class Match3Swap
	{
		SwapParams _swapParams;
		Cell _cell1, _cell2;
		Point _p1, _p2;
		Field _field;
		
		/// <summary>
		/// _rs is replaced at each stage, so the last helper that ran decides what Swap returns.
		/// </summary>
		ResultSwap _rs;
		
		bool _forceBalance;
		
		public Match3Swap()
		{
			_swapParams = new SwapParams();
		}

		public ResultSwap Swap(Field field, Point p1, Point p2)
		{
			_p1 = p1;
			_p2 = p2;
			_field = field;
			// Clearing the result lets CheckSwapDo tell whether an earlier step in this call has
			// already created an incorrect result.
			_rs = null;
			bool isCheck = SwapCheck(p1,p2);
			
			if (!isCheck)
			{
				AddGameObjects();
				return _rs;
			}
			
			if (_swapParams.CheckOnly)
			{
				_rs = new ResultSwap(_field, _field, "complete");
				AddGameObjects();
				return _rs;
			}

			// The snapshot is taken before any cell changes, so multi results can report the
			// objects as they were before the swap.
			Field fieldBefore = _field.FieldClone;

			if (!SwapDo())
			{
				CreateSwapResultIncorrect(null);
			}
			
			AddGameObjectsBefore(fieldBefore);
			return _rs;
		}

		internal void InitSwapParams(SwapParams swapParams)
		{
			_swapParams = swapParams;
		}

		public bool SwapCheck(Point p1, Point p2)
		{
			bool result = true;
			// Cheat mode skips the adjacency check but still needs both cells to exist.
			if (!_swapParams.Cheat && !CheckCoord(p1,p2))
				result = false;
			if (!SetCells(p1, p2))
				result = false;
			if (result == false)
			{
				CreateSwapResultIncorrect(Match3SwapReason.INCORRECT_COORD);
				return false;
			}
			
			// Combo-with-combo and multi-ball swaps are accepted without the trial-combination
			// test below.
			if(CheckComboWithCombo())
				return true;
			if(CheckMultyBall(p1,p2))
				return true;
			if (!result)
				return result;
			if (!CheckSwapDo())
				return false;
			
			if (!FakeSwap(p1, p2))
				return false;
			
			return true;
		}

		/// <summary>
		/// The special swaps are tried in a fixed order: combo with combo first, then a multi ball,
		/// then a plain swap of two movable objects.
		/// </summary>
		bool SwapDo()
		{		
			bool result = false;
			if(DoComboWithCombo())
				return true;
			
			//Special case
			if(CheckMultyBall(_p1,_p2) && CheckMultiWithCannonBooster())
			{
				_rs = new ResultSwapMulti(null, null, "complete");
				Swap();
				_rs.AddFieldAfter(null);
				// In cheat mode a multi swap only trades places and destroys nothing.
				if (!_swapParams.Cheat)
				{
					DestructionNew destructionNew = new DestructionNew();
					
					((ResultSwapMulti)_rs).AddDestructionItems(destructionNew.DestructionSwapMulty(_p1, _p2, _field));
				}
				return true;
			}

			result = CheckSwapDo();
			if (!CheckSwapDo())
				return false;
			
			_rs = new ResultSwap(null, null, "complete");
			
			Swap();
			
			_rs.AddFieldAfter(null);
			
			return true;
		}

		void Swap()
		{
			GameObject go1 = _cell1.GetMainElement();
			GameObject go2 = _cell2.GetMainElement();
			_cell1.ChangeMainElement(go2);
			_cell2.ChangeMainElement(go1);
		}
		
		bool CheckSwapDo()
		{
			GameObject go1, go2;
			go1 = _cell1.GetMainElement();
			go2 = _cell2.GetMainElement();
			
			bool result = true;
			// Both objects are tested, so a result can mark either point, or both, with NOT_MOVE.
			if (!go1.HasProperty("swap"))
			{
				CreateSwapResultIncorrect(null);
				((ResultSwapIncorrect)_rs).StatusPoint1= Match3SwapReason.NOT_MOVE;
				result = false;
			}

			if (!go2.HasProperty("swap"))
			{
				// If the first object already failed, the same incorrect result also receives the
				// second status.
				if(_rs==null)
					CreateSwapResultIncorrect(null);
				((ResultSwapIncorrect)_rs).StatusPoint2= Match3SwapReason.NOT_MOVE;
				result = false;
			}
			result = result && CheckMultiWithCannonBooster();
			if (!result)
			{
				// A multi refused beside a cannon booster or puzzle piece has no result yet.
				if (_rs == null)
					CreateSwapResultIncorrect(null);
				return false;
			}
			
			return result;
		}

		bool  CheckMultiWithCannonBooster()
		{
			GameObject go1, go2;
			go1 = _cell1.GetMainElement();
			go2 = _cell2.GetMainElement();
			// A multi ball may not pair with a cannon booster or a puzzle piece, in either order.
			if( (GOIdentity.IsMulti(go1) &&  GOIdentity.IsCannonBooster(go2)) || ( GOIdentity.IsCannonBooster(go1) &&  GOIdentity.IsMulti(go2) ) )
				return false;
			if( (GOIdentity.IsMulti(go1) &&  GOIdentity.IsPuzzle(go2)) || ( GOIdentity.IsPuzzle(go1) &&  GOIdentity.IsMulti(go2) ) )
				return false;
			return true;
		}
		bool CheckComboWithCombo()
		{
			GameObject go1, go2;
			go1 = _cell1.GetMainElement();
			go2 = _cell2.GetMainElement();
			SwapCombo swapCombo = new SwapCombo();
			// In cheat mode two combos are never treated as a combo swap.
			if(_swapParams.Cheat)
				return false;
			return swapCombo.IsSwap(go1, go2);
		}

		bool DoComboWithCombo ()
		{
			GameObject go1, go2;
			go1 = _cell1.GetMainElement();
			go2 = _cell2.GetMainElement();

			SwapCombo swapCombo = new SwapCombo();
			if (!swapCombo.IsSwap (go1, go2)) {
				return false;
			} 
			if (_swapParams.Cheat)
				return false;

			// The elements are swapped first so InitCombos sees each object at its new position:
			// go2 at _p1 and go1 at _p2.
			Swap ();
			bool result = swapCombo.InitCombos(new GameObjectPosition(go2, _p1), new GameObjectPosition(go1, _p2), _p2, _field);

			if (!result) {
				// Swapping a second time restores the original cells when the combos cannot be set
				// up.
				Swap();
				return false;
			}
			ResultSwapComboCombo rs = new ResultSwapComboCombo (null, null, "complete");
			rs.InitSwapCombo(swapCombo);
			_rs = rs;
			return true;
		}

		bool SetCells(Point p1, Point p2)
		{
			_cell1 = _field.GetCell(p1.X, p1.Y);
			_cell2 = _field.GetCell(p2.X, p2.Y);
			// Null cells mean a point lies outside the field.
			if (_cell1 == null || _cell2 == null) return false;
			return true;
		}

		bool CheckCoord(Point p1, Point p2)
		{
			// Only orthogonal neighbours pass; for example, (2,3) and (2,4) share X and differ by
			// 1, so they pass, while (2,3) and (3,4) fail.
			if (p1.X == p2.X)
				return (Math.Abs(p1.Y - p2.Y) == 1);
			if (p1.Y == p2.Y)
				return (Math.Abs(p1.X - p2.X) == 1);
			return false;
		}


		bool CheckMultyBall(Point p1, Point p2)
		{
			GameObject goMulti=null;
			GameObject go2=null;
			// If both cells hold multis, the one in the first cell is used.
			if(GOIdentity.IsMulti(_cell1.GetMainElement()))
			{
				goMulti = _cell1.GetMainElement();
				go2 = _cell2.GetMainElement();
			}
			else if(GOIdentity.IsMulti(_cell2.GetMainElement()))
			{
				goMulti = _cell2.GetMainElement();
				go2 =_cell1.GetMainElement();
			}
			if(goMulti==null)
				return false;
			if(GOIdentity.IsPuzzle(go2) || GOIdentity.IsEmpty(go2))
				return false;			
			return true;
		}

		bool FakeSwap(Point p1, Point p2)
		{
			if(_swapParams.Cheat)
			{
				// Cheat swaps skip the trial only when neither cell holds a puzzle piece.
				if(!GOIdentity.IsPuzzle(_field.GetCell(p1).GetMainElement()) && !GOIdentity.IsPuzzle(_field.GetCell(p2).GetMainElement()))
				{
					return true;
				}
			}
			// The trial runs on a clone so the live field is not changed when the swap is refused.
			Field fieldT = _field.FieldClone;
			Cell cell1 = fieldT.GetCell(p1.X, p1.Y);
			Cell cell2 = fieldT.GetCell(p2.X, p2.Y);
			GameObject go1 = cell1.GetMainElement();
			GameObject go2 = cell2.GetMainElement();
			cell1.ChangeMainElement(go2);
			cell2.ChangeMainElement(go1);
			FlowGetCombinations flowDestruction =
				new FlowGetCombinations();
			flowDestruction.Init(fieldT, false);
			flowDestruction.Start();
			if (flowDestruction.Combinations.Count > 0)
				return true;
			CreateSwapResultIncorrect("notCombination");
			return false;
		}

		ResultSwapIncorrect CreateSwapResultIncorrect(string status)
		{
			// A null status becomes "incorrect", and the new result replaces any earlier one.
			status = (status == null) ? "incorrect" : status;
			_rs = new ResultSwapIncorrect(_field, status);
			return ((ResultSwapIncorrect)_rs);
		}

		void AddGameObjects()
		{
			GameObject go = _cell1 == null ? null : _cell1.GetMainElement();
			// Out-of-field points still get an entry, with a null object, and cloned points keep
			// the result separate from the caller's objects.
			_rs.AddGameObject(new GameObjectPosition((_cell1 == null) ? null : _cell1.GetMainElement(), (Point)_p1.Clone()));
			_rs.AddGameObject(new GameObjectPosition((_cell2 == null) ? null : _cell2.GetMainElement(), (Point)_p2.Clone()));
		}

		void AddGameObjectsBefore(Field fieldBefore)
		{
			Cell cell1, cell2;
			cell1 = null;
			cell2 = null;
			// For multi swaps each point records the object it held before the swap; otherwise it
			// records the object now in the live cell.
			if (_rs is ResultSwapMulti)
			{
				cell1 = fieldBefore.GetCell(_p1);
				cell2 = fieldBefore.GetCell(_p2);
				
			}
			else
			{
				cell1 = _cell1;
				cell2 = _cell2;
			}
			
			GameObject go = cell1 == null ? null : cell1.GetMainElement();
			_rs.AddGameObject(new GameObjectPosition(go, (Point)_p1.Clone()));
			go = cell2 == null ? null : cell2.GetMainElement();
			_rs.AddGameObject(new GameObjectPosition(go, (Point)_p2.Clone()));
		}
	}
}
