/*
 * Groups falling field objects into columns by their x position and plays them in column by
 * column, starting at the smallest x and fading each object in as it moves. It also builds a
 * drop-target panel view from named child transforms: a landscape layout has four branches of two
 * nests each, and a portrait layout has two branches of four nests each. DropPath needs
 * SetGroupInColumnPour to run before SetPourStartPosition or MovePour, because only that method
 * fills keyColumn. MovePour starts one Column coroutine per column on the MonoBehaviour it is
 * given. PuzzleDropPanelView flattens the nests it finds into one ingredient array, and ShowInUI
 * activates the first N of them and then resizes each branch image.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DropPath {
	/// <summary>
	/// Maps an x coordinate to the path objects in that column. Because the keys are floats
	/// compared exactly, objects share a column only when their x values are exactly equal.
	/// </summary>
	public Dictionary<float, List<FieldObjectPath>> columns;
	/// <summary>
	/// Column keys sorted ascending, filled by SetGroupInColumnPour and null until that method
	/// runs.
	/// </summary>
	private float[] keyColumn;
	private DropPathView dropView;
	
	public DropPath() {
		fieldObjects = new List<FieldObjectPath>();
		columns = new Dictionary<float, List<FieldObjectPath>>();
	}
	
	public DropPath(DropPathView dropView) {
		fieldObjects = new List<FieldObjectPath>();
		columns = new Dictionary<float, List<FieldObjectPath>>();
		this.dropView = dropView;
	}
	
	public List<FieldObjectPath> fieldObjects { get; set; }
	
	/// <summary>
	/// Columns are never cleared, so repeated calls keep earlier entries, while the Contains check
	/// stops one object being added to its column twice. The keys are then copied and sorted
	/// ascending, so keys 2, 0, 1 become 0, 1, 2 and MovePour starts with the leftmost column.
	/// </summary>
	public void SetGroupInColumnPour() {
		for(int i = 0; i < fieldObjects.Count; i++) {
			// проверка на x
			if(!columns.ContainsKey(fieldObjects[i].fieldObject.position.x)) {
				columns.Add(fieldObjects[i].fieldObject.position.x, new List<FieldObjectPath>());
			}
			if(!columns[fieldObjects[i].fieldObject.position.x].Contains(fieldObjects[i])) {
				columns[fieldObjects[i].fieldObject.position.x].Add(fieldObjects[i]);
			}
		}
		// отсортировать по x
		keyColumn = new float[columns.Keys.Count];
		columns.Keys.CopyTo(keyColumn, 0);
		System.Array.Sort(keyColumn, 0, keyColumn.Length);
	}
	
	/// <summary>
	/// Moves every object in the grouped columns to y equal to minus one cell height, which is its
	/// starting point for the pour.
	/// </summary>
	public void SetPourStartPosition() {
		int count = 0;
		float posY = 0f;
		for(int i = 0; i < keyColumn.Length; i++) {
			count = columns[keyColumn[i]].Count;
			for(int j = 0; j < count; j++) {
				posY = columns[keyColumn[i]][j].fieldObject.position.y;
				columns[keyColumn[i]][j].fieldObject.y = - GameConfig.CELL_SIZE_Y;
			}
		}
	}
	
	/// <summary>
	/// Sorts in place in descending order with a bubble sort, so {1, 3, 2} becomes {3, 2, 1}. A
	/// null array is left as it is.
	/// </summary>
	private void SortKeyDrop(float[] arr) {
		if(arr == null) {
			return;
		}
		
		float temp = 0f;
		for(int mx = 0; mx < arr.Length; mx++) {
			for(int j = 0; j < arr.Length - mx - 1; j++) {
				if(arr[j] < arr[j + 1]) {
					temp = arr[j];
					arr[j] = arr[j + 1];
					arr[j + 1] = temp;
				}
			}
		}
	}
	
	/// <summary>
	/// Starts the columns NEXT_DROP_COLUMN_WAIT_SECONDS apart, so they overlap instead of running
	/// one after another. This coroutine ends once the last column has started, not once everything
	/// has fallen.
	/// </summary>
	public IEnumerator MovePour(MonoBehaviour coroutine, bool alphaAnimation = false) {
		for(int i = 0; i < keyColumn.Length; i++) {
			coroutine.StartCoroutine(Column(coroutine, columns[keyColumn[i]]));
			yield return new WaitForSeconds(GameConfig.NEXT_DROP_COLUMN_WAIT_SECONDS);
		}
	}
	
	/// <summary>
	/// Items are handled in list order, and each is stepped with NextCellShortPath until its
	/// isFinishPosition is set. The inner loop does not yield, so all stepping for one item happens
	/// within a single frame. The fade starts while isStartMove is still false, and the coroutine
	/// waits between items.
	/// </summary>
	public IEnumerator Column(MonoBehaviour coroutine, List<FieldObjectPath> items) {
		for(int i = 0; i < items.Count; i++) {
			while(!items[i].isFinishPosition) {
						if(!items[i].isStartMove) {
							coroutine.StartCoroutine(AlphaAnimation(items[i].fieldObject));
						}
				items[i].NextCellShortPath();
			}
			yield return new WaitForSeconds(GameConfig.NEXT_DROP_ELEMENT_WAIT_SECONDS);
		}
	}
	
	/// <summary>
	/// Raises Alpha to 1 over DROP_ALPHA_ANIMATION_TIME seconds, one step per frame. For example,
	/// with a 0.5 s time and 0.02 s frames, t grows by 0.04 per frame and takes about 25 frames.
	/// </summary>
	public IEnumerator AlphaAnimation(FieldObject fieldObject) {
		float t = 0f;
		while(t < 1f) {
			t += Time.deltaTime / GameConfig.DROP_ALPHA_ANIMATION_TIME;
			fieldObject.Alpha = t;
			yield return null;
		}
		// On the last frame t can overshoot past 1, so alpha is set to exactly 1 here.
		fieldObject.Alpha = 1f;
	}
	
	/// <summary>
	/// Returns true only when every path object has finished; an empty list gives true.
	/// </summary>
	private bool AllFell() {
		for(int i = 0; i < fieldObjects.Count; i++) {
			if(!fieldObjects[i].isFinishPosition) {
				return false;
			}
		}
		return true;
	}
	
	/// <summary>
	/// Does the same check for one list; a null list counts as fallen.
	/// </summary>
	private bool ItemsFell(List<FieldObjectPath> path) {
		if(path == null) {
			return true;
		}
		
		for(int i = 0; i < path.Count; i++) {
			if(!path[i].isFinishPosition) {
				return false;
			}
		}
		return true;
	}
	
	private void MimicPlay() {
		for(int i = 0; i < fieldObjects.Count; i++) {
			fieldObjects[i].fieldObject.MimicPlay();
		}
	}
	
	/// <summary>
	/// Searches by reference equality and returns null for null input or when there is no match.
	/// </summary>
	public FieldObjectPath FindPathObject(FieldObject fieldObject) {
		if(fieldObject == null) {
			return null;
		}
		
		for(int i = 0; i < fieldObjects.Count; i++) {
			if(fieldObjects[i].fieldObject == fieldObject) {
				return fieldObjects[i];
			}
		}
		
		return null;
	}
}
public class PuzzleDropPanelView {
	/// <summary>
	/// These names are looked up among direct children, so they must match the scene hierarchy
	/// exactly.
	/// </summary>
	private const string PANEL_NAME 	= "puzleDrropTargetPanel";
	private const string BRANCH_1 		= "Branch1";
	private const string BRANCH_2 		= "Branch2";
	private const string BRANCH_3 		= "Branch3";
	private const string BRANCH_4 		= "Branch4";
	private const string NEST_1 		= "nest1";
	private const string NEST_2 		= "nest2";
	private const string NEST_3 		= "nest3";
	private const string NEST_4 		= "nest4";
	private const string NEST_5 		= "nest5";
	private const string NEST_6 		= "nest6";
	private const string NEST_7 		= "nest7";
	private const string NEST_8 		= "nest8";
	/// <summary>
	/// Nests per branch in each layout; both layouts give eight nests in total.
	/// </summary>
	private const int LANDSCAPE_MAX_ELEMENT = 2;
	private const int PORTRAIN_MAX_ELEMENT = 4;

	public PuzzleDropPanelView() {
	}

	/// <summary>
	/// Returns null if the parent, the panel or any of the four branches is missing. A missing nest
	/// does not fail; it leaves a null entry that GetArr drops.
	/// </summary>
	public static PuzzleDropPanelView GetPanelLandscape(Transform parent) {
		if(parent == null) {
			return null;
		}
		
		Transform panelTransform = FindPanelObject(parent);
		if(panelTransform == null) {
			return null;
		}
		
		Transform branch1 	= FindBranchObject(panelTransform, BRANCH_1);
		Transform branch2 	= FindBranchObject(panelTransform, BRANCH_2);
		Transform branch3 	= FindBranchObject(panelTransform, BRANCH_3);
		Transform branch4 	= FindBranchObject(panelTransform, BRANCH_4);
		
		if(branch1 == null || branch2 == null || branch3 == null || branch4 == null) {
			return null;
		}
		
		BranchPuzzleDrop branchPuzzle1 = new BranchPuzzleDrop(LANDSCAPE_MAX_ELEMENT, branch1);
		BranchPuzzleDrop branchPuzzle2 = new BranchPuzzleDrop(LANDSCAPE_MAX_ELEMENT, branch2);
		BranchPuzzleDrop branchPuzzle3 = new BranchPuzzleDrop(LANDSCAPE_MAX_ELEMENT, branch3);
		BranchPuzzleDrop branchPuzzle4 = new BranchPuzzleDrop(LANDSCAPE_MAX_ELEMENT, branch4);
		branchPuzzle1.ingradients = FindPuzzleDropItems(branch1, NEST_1, NEST_2);
		branchPuzzle2.ingradients = FindPuzzleDropItems(branch2, NEST_3, NEST_4);
		branchPuzzle3.ingradients = FindPuzzleDropItems(branch3, NEST_5, NEST_6);
		branchPuzzle4.ingradients = FindPuzzleDropItems(branch4, NEST_7, NEST_8);
		
		// The flattened order is branch 1's nests, then branch 2's, and so on, and ShowInUI uses
		// this index order.
		IngradientPuzzleDropItem[] ingradientPuzzles = GetArr(branchPuzzle1, branchPuzzle2, branchPuzzle3, branchPuzzle4);
		
		if(ingradientPuzzles == null) {
			return null;
		}

		PuzzleDropPanelView panelView = new PuzzleDropPanelView {
			ingradients = ingradientPuzzles,
			panel = panelTransform,
			branchs = new BranchPuzzleDrop[] {
				branchPuzzle1,
				branchPuzzle2,
				branchPuzzle3,
				branchPuzzle4
			}
		};
		
		return panelView;
	}
	
	/// <summary>
	/// Same steps as the landscape version, but with two branches holding four nests each.
	/// </summary>
	public static PuzzleDropPanelView GetPanelPortrait(Transform parent) {
		if(parent == null) {
			return null;
		}
		
		Transform panelTransform = FindPanelObject(parent);
		if(panelTransform == null) {
			return null;
		}
		
		Transform branch1 	= FindBranchObject(panelTransform, BRANCH_1);
		Transform branch2 	= FindBranchObject(panelTransform, BRANCH_2);
		
		if(branch1 == null || branch2 == null) {
			return null;
		}
		
		BranchPuzzleDrop branchPuzzle1 = new BranchPuzzleDrop(PORTRAIN_MAX_ELEMENT, branch1);
		BranchPuzzleDrop branchPuzzle2 = new BranchPuzzleDrop(PORTRAIN_MAX_ELEMENT, branch2);

		branchPuzzle1.ingradients = FindPuzzleDropItems(branch1, NEST_1, NEST_2, NEST_3, NEST_4);
		branchPuzzle2.ingradients = FindPuzzleDropItems(branch2, NEST_5, NEST_6, NEST_7, NEST_8);
		
		IngradientPuzzleDropItem[] ingradientPuzzles = GetArr(branchPuzzle1, branchPuzzle2);
		
		if(ingradientPuzzles == null) {
			return null;
		}

		PuzzleDropPanelView panelView = new PuzzleDropPanelView {
			ingradients = ingradientPuzzles,
			panel 		= panelTransform,
			branchs 	= new BranchPuzzleDrop[] {
				branchPuzzle1,
				branchPuzzle2
			}
		};

		return panelView;
	}
	
	private static Transform FindPanelObject(Transform parent) {
		if(parent == null) {
			return null;
		}
		
		Transform panel = parent.transform.FindChild(PANEL_NAME);
		
		if(panel == null) {
			return null;
		}
		
		return panel.gameObject.transform;
	}
	
	private static Transform FindBranchObject(Transform panel, string branch) {
		if(panel == null) {
			return null;
		}
		
		if(string.IsNullOrEmpty(branch)) {
			return null;
		}
		
		Transform branchTransform = panel.transform.FindChild(branch);
		
		if(branchTransform == null) {
			return null;
		}
		
		return branchTransform;
	}
	
	private static IngradientPuzzleDropItem FindIngredient(Transform branch, string nest) {
		if(branch == null) {
			return null;
		}
		
		if(string.IsNullOrEmpty(nest)) {
			return null;
		}
		
		Transform ingradientInBranch = branch.FindChild(nest);
		if(ingradientInBranch == null) {
			return null;
		}
		
		return ingradientInBranch.GetComponent<IngradientPuzzleDropItem>();
	}
	
	/// <summary>
	/// Returns one slot per nest name, in order; a slot is null when the nest child or its
	/// IngradientPuzzleDropItem component is missing.
	/// </summary>
	private static IngradientPuzzleDropItem[] FindPuzzleDropItems(Transform branch, params string[] nests) {
		if(branch == null ) {
			return null;
		}
		
		if(nests.Length == 0) {
			return null;
		}

		IngradientPuzzleDropItem[] ingr = new IngradientPuzzleDropItem[nests.Length];
		for(int i = 0; i < ingr.Length; i++) {
			ingr[i] = FindIngredient(branch, nests[i]);
		}

		return ingr;
	}
	
	/// <summary>
	/// Null entries are skipped, so when a nest is missing every later ingredient moves down one
	/// index.
	/// </summary>
	private static IngradientPuzzleDropItem[] GetArr(params BranchPuzzleDrop[] branchs) {
		if(branchs == null) {
			return null;
		}
		
		List<IngradientPuzzleDropItem> ingradients = new List<IngradientPuzzleDropItem>();
		for(int i = 0; i < branchs.Length; i++) {
			for(int j = 0; j < branchs[i].ingradients.Length; j++) {
				if(branchs[i].ingradients[j] != null) {
					ingradients.Add(branchs[i].ingradients[j]);
				}
			}
		}
		
		return ingradients.ToArray();
	}

	public void HideInUI() {
		for(int i = 0; i < ingradients.Length; i++) {
			if(ingradients[i] != null) {
				ingradients[i].Active(false);
			}
		}
	}
	
	/// <summary>
	/// Initializes and activates the first count ingredients, passing each its flattened index. Any
	/// count beyond the array length is ignored, and a count of zero or less activates none. Every
	/// branch then recomputes its image width from its own active ingredients.
	/// </summary>
	public void ShowInUI(int count) {
		for(int i = 0; i < count; i++) { 
			if(i < ingradients.Length && i >= 0) {
				ingradients[i].Initialize(i);
				ingradients[i].Active(true);
			}
		}
		for(int i = 0; i < branchs.Length; i++) {
			branchs[i].ResizeImage();
		}
	}
	
	
	public Transform 							panel { get; set; }
	public IngradientPuzzleDropItem[] 			ingradients { get; set; }
	public BranchPuzzleDrop[] 					branchs { get; set; }

	public class BranchPuzzleDrop {
		/*
		 * Необходим для увеличения размера цепочки ингрндиентов, 
		 * так как при их отображении в UI возникает лишнее пространство
		*/
		private float OFFSET_WIDTH = 65f;
		
		/// <summary>
		/// Caches the branchImage RectTransform and its starting width. Without that child,
		/// imageRect stays null and ResizeImage does nothing.
		/// </summary>
		public BranchPuzzleDrop(int maxElementsOnBranch, Transform transform) {
			maxElements = maxElementsOnBranch;
			this.transform = transform;
			
			if(transform != null) {
				Transform imageTransform = transform.FindChild("branchImage");
				if(imageTransform != null) {
					imageRect = imageTransform.GetComponent<RectTransform>();
					defaultImageWidth = imageRect.sizeDelta.x;
				}
			}
		}
		
		/// <summary>
		/// Sets width to active × defaultImageWidth / maxElements, adding OFFSET_WIDTH when the
		/// branch is not full. For a portrait branch with default width 400 and 3 active, that
		/// gives 300 + 65 = 365; with all 4 active it gives 400. With none active, the width is
		/// left unchanged.
		/// </summary>
		public void ResizeImage() {
			if(imageRect == null) {
				return;
			}
			
			int activeCount = 0;
			for(int i = 0; i < ingradients.Length; i++) {
				if(ingradients[i] != null && ingradients[i].ingradientIsActive) {
					activeCount++;
				}
			}
			
			if(activeCount > 0) {
				float MAX_WIDTH = maxElements;
				float width = activeCount * defaultImageWidth / MAX_WIDTH;
				
				if(activeCount != maxElements) {
					width += OFFSET_WIDTH;
				}
				
				imageRect.sizeDelta = new Vector2(width, imageRect.sizeDelta.y);
			}
		}
		
		public Transform 							transform { get; set; }
		public IngradientPuzzleDropItem[] 			ingradients { get; set; }
		public int 									maxElements { get; private set; }
		public RectTransform 						imageRect { get; private set; }
		public float								defaultImageWidth { get; private set; }
	}
}
