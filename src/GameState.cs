/*
 * Enumerates game states such as IDLE, BUSY, SWAPPING, FALLING and CHANGE_MOVE.
 */
using UnityEngine;

//типы состояний игры.
public enum GameState
{
	IDLE,
	BUSY,
	SWAPPING,
	FALLING,
	CHECKING_COMBINATIONS,
	SHUFFELING,
	DESTRACTION,
	DROP_ITEM,
	POUR,
	FAKE_SWAP,
	CHANGE_MOVE
}
