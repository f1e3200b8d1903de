using UnityEngine;
using System.Collections.Generic;

public class Teleport : FieldObject {
	/// <summary>
	/// Static and shared across all portals; nothing here removes entries.
	/// </summary>
	public static List<Teleport> list = new List<Teleport>();
	public bool isInner;
	public Teleport pair;
	public string type;

	/// <summary>
	/// Initialize the specified isInner, type and visible.
	/// </summary>
	/// <param name="isInner">If set to <c>true</c> is inner.</param>
	/// <param name="type">Type.</param>
	/// <param name="visible">Если FALSE - отрицаем визуализацию</param>
	public void Initialize (bool isInner, string type = "", bool visible = true) {
		this.type = type;

		animator.SetBool ("isInner", isInner);
		this.isInner = isInner;

		if (!visible) {
			this.spriteRenderer.enabled = false;
			this.gameObject.SetActive (false);
		}
		// Hidden portals are registered too. The cell is looked up from position, so Create must
		// have set it first.
		list.Add (this);
		cell = GameCell.GetCell (position);
		cell.teleport = this;
	}

	static public Teleport Create (float x, float y, int colorId = -1) {
		GameObject obj = (GameObject)UnityEngine.Object.Instantiate (GameConfig.TELEPORT_GRAPHIC, Vector3.zero, Quaternion.Euler (Vector3.zero));
		obj.transform.parent = Globals.field.teleportsContainer.transform;
		obj.name = "teleport_" + x + "_" + y;
		Teleport t = obj.GetComponent<Teleport> ();
		t.transform.localScale = Vector3.one;

        // x and y are world coordinates; position keeps grid coordinates for the cell lookup.
        t.x = x * GameConfig.CELL_SIZE_X;
        t.y = GameConfig.Get_Y_Height(y);

        t.position = new Vector2 (x, y);
		return t;
	}

	/// <summary>
	/// Run after every portal has been added to list. Portals match by type, ignoring case. A type
	/// with a single portal leaves its pair unset.
	/// </summary>
	static public void Initialize () {
		for (int i = 0; i < list.Count; i++) { // Список порталов
			for (int k = 0; k < list.Count; k++) { // Список порталов
				if (list [i].type.ToLower () == list [k].type.ToLower ()) { // 1-й портал
					if (i != k) { // 2-й портал ( не тот же 1-й )
						list [i].pair = list [k]; // Привязка тог о же  1-го  
						list [k].pair = list [i]; // Привязка к  1-му
					}
				}
			}
		}
	}
}
