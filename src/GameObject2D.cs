/*
 * Wraps a new, empty Unity GameObject and keeps pixel coordinates in x and y; each setter divides
 * by CameraControls.PixelsPerUnit and writes the transform's local position, negating y so that
 * larger y moves down.
 */
using System;
using UnityEngine;


public class GameObject2D
{	
	private float _x;
	public float x
	{
		get { return _x; }
		set
		{
			trans.localPosition = new Vector3(value / CameraControls.PixelsPerUnit, trans.localPosition.y, trans.localPosition.z );
			_x = value;
		}
		
	}	
	
	private float _y;
	public float y
	{
		get { return _y; }
		set
		{
			trans.localPosition = new Vector3(trans.localPosition.x, -value / CameraControls.PixelsPerUnit, trans.localPosition.z );
			_y = value;
		}
	}
	
	public GameObject gameObject;
	public Transform trans;	
	public SpriteRenderer spriteRenderer;
	
	public Single width;
	public Single height;
	
	public Single screenToUnits;
	public Single unitsToScreen = 100;
	
	public GameObject2D(){
		gameObject = new GameObject ();
		trans = gameObject.transform;
	}	
}
