/*
 * Draws the frame of one board cell from named child sprites. Awake looks them up once, files them
 * into index tables and hides every piece. UpdateCellGraphic then shows only the pieces that the
 * eight neighbouring cells call for, picking each one through the table slot for that neighbour's
 * offset. The shadow methods use the same cached children: SetShadow can show shadows, and the
 * others hide subsets of them.
 */
using UnityEngine;

public class CellGraphic : MonoBehaviour
{
    public Transform bg;
    public SpriteRenderer bgSpriteRenderer;

	public Transform outleftline;
	public Transform outtopline;
	public Transform outbottomline;
	public Transform outrightline;

	public Transform outlefttopcorner;
	public Transform outrighttopcorner;
	public Transform outleftbottomcorner;
	public Transform outrightbottomcorner;

	public Transform inleftline;
	public Transform inrightline;
	public Transform intopline;
	public Transform inbottomline;

	public Transform inleftbottomcorner;
	public Transform inlefttopcorner;
	public Transform inrighttopcorner;
	public Transform inrightbottomcorner;

    public Transform cellshadow;
    public Transform shadowlefttop;
    public Transform shadowrighttop;
    public Transform shadowleftbottom;
    public Transform shadowrightbottom;
                                                            
    /// <summary>
    /// Both border tables are read as [i + 1][j + 1] from the neighbour loop, with the first index
    /// running left to right and the second bottom to top. The middle slot stays null because a
    /// cell never checks itself.
    /// </summary>
    public Transform[ ][ ] outBorders;
    public Transform[][ ] inBorders;
                                                                
    /// <summary>
    /// This table is indexed the other way round from the border tables. By the child names, the
    /// first index picks the bottom, middle or top row and the second picks left, middle or right.
    /// Only the four corners and the centre are filled.
    /// </summary>
    public Transform[][ ] shadowsOut;
    /// <summary>
    /// Holds pairs of corner shadows for the left, right, bottom and top sides, read by
    /// SetShadowInOff. Each corner sits in two pairs, so hiding one side also hides the corners it
    /// shares with its neighbouring sides.
    /// </summary>
    public Transform[][ ] shadowsIn;

    private void Awake()
    {
        // FindChild searches direct children by exact name and gives null when none matches, and
        // that null then throws on .gameObject. The prefab therefore needs every child name used
        // here.
        bg = gameObject.transform.FindChild("bg").gameObject.GetComponent <Transform>();
        bgSpriteRenderer = bg.GetComponent<SpriteRenderer>();

        outleftline = gameObject.transform.FindChild("outleftline").gameObject.GetComponent <Transform>();
        outtopline = gameObject.transform.FindChild("outtopline").gameObject.GetComponent <Transform>();
        outbottomline = gameObject.transform.FindChild("outbottomline").gameObject.GetComponent <Transform>();
        outrightline = gameObject.transform.FindChild("outrightline").gameObject.GetComponent <Transform>();

        outlefttopcorner = gameObject.transform.FindChild("outlefttopcorner").gameObject.GetComponent <Transform>();
        outrighttopcorner = gameObject.transform.FindChild("outrighttopcorner").gameObject.GetComponent <Transform>();
        outleftbottomcorner = gameObject.transform.FindChild("outleftbottomcorner").gameObject.GetComponent <Transform>();
        outrightbottomcorner = gameObject.transform.FindChild("outrightbottomcorner").gameObject.GetComponent <Transform>();

        inleftline = gameObject.transform.FindChild("inleftline").gameObject.GetComponent <Transform>();
        inrightline = gameObject.transform.FindChild("inrightline").gameObject.GetComponent <Transform>();
        intopline = gameObject.transform.FindChild("intopline").gameObject.GetComponent <Transform>();
        inbottomline = gameObject.transform.FindChild("inbottomline").gameObject.GetComponent <Transform>();

        inleftbottomcorner = gameObject.transform.FindChild("inleftbottomcorner").gameObject.GetComponent <Transform>();
        inlefttopcorner = gameObject.transform.FindChild("inlefttopcorner").gameObject.GetComponent <Transform>();
        inrighttopcorner = gameObject.transform.FindChild("inrighttopcorner").gameObject.GetComponent <Transform>();
        inrightbottomcorner = gameObject.transform.FindChild("inrightbottomcorner").gameObject.GetComponent <Transform>();

        // The centre shadow's child is named "shadow".
        cellshadow = gameObject.transform.FindChild("shadow").gameObject.GetComponent <Transform>();
        shadowlefttop = gameObject.transform.FindChild("shadowlefttop").gameObject.GetComponent <Transform>();
        shadowrighttop = gameObject.transform.FindChild("shadowrighttop").gameObject.GetComponent <Transform>();
        shadowleftbottom = gameObject.transform.FindChild("shadowleftbottom").gameObject.GetComponent <Transform>();
        shadowrightbottom = gameObject.transform.FindChild("shadowrightbottom").gameObject.GetComponent <Transform>();

        outBorders = new Transform[][ ]{
            new Transform[] {outleftbottomcorner, outleftline, outlefttopcorner},
            new Transform[] {outbottomline, null, outtopline},
            new Transform[] {outrightbottomcorner, outrightline, outrighttopcorner}}; 
        inBorders = new Transform[][ ]{
            new Transform[] {inleftbottomcorner, inleftline, inlefttopcorner},
            new Transform[] {inbottomline, null, intopline},
            new Transform[] {inrightbottomcorner, inrightline, inrighttopcorner}};
                                                                                    
        shadowsOut = new Transform[][ ]{
            new Transform[] {shadowleftbottom, null, shadowrightbottom},
            new Transform[] {null, cellshadow, null},
            new Transform[] {shadowlefttop, null, shadowrighttop}};

        shadowsIn = new Transform[][]{
            new Transform[] {shadowleftbottom, shadowlefttop},
            new Transform[] {shadowrightbottom, shadowrighttop},
            new Transform[] {shadowleftbottom, shadowrightbottom},
            new Transform[] {shadowlefttop, shadowrighttop}};

        // UpdateCellGraphic only ever shows pieces, so this all-hidden state is the starting point
        // it builds on.
        bg.gameObject.SetActive(false);
                                                                                    
        outleftline.gameObject.SetActive(false);
        outtopline.gameObject.SetActive(false);
        outbottomline.gameObject.SetActive(false);
        outrightline.gameObject.SetActive(false);

        outlefttopcorner.gameObject.SetActive(false);
        outrighttopcorner.gameObject.SetActive(false);
        outleftbottomcorner.gameObject.SetActive(false);
        outrightbottomcorner.gameObject.SetActive(false);

        inleftline.gameObject.SetActive(false);
        inrightline.gameObject.SetActive(false);
        intopline.gameObject.SetActive(false);
        inbottomline.gameObject.SetActive(false);

        inleftbottomcorner.gameObject.SetActive(false);
        inlefttopcorner.gameObject.SetActive(false);
        inrighttopcorner.gameObject.SetActive(false);
        inrightbottomcorner.gameObject.SetActive(false);

        cellshadow.gameObject.SetActive(false);
        shadowlefttop.gameObject.SetActive(false);
        shadowrighttop.gameObject.SetActive(false);
        shadowleftbottom.gameObject.SetActive(false);
        shadowrightbottom.gameObject.SetActive(false);

    }

    /// <summary>
    /// A null cell from GameCell.GetCell counts as an empty slot in every check below. Pieces are
    /// only switched on, so a second call after neighbours change adds to what the first call
    /// showed.
    /// </summary>
    internal void UpdateCellGraphic(GameCell thisCell)
    {
        // The arrow, unlike the border pieces, is set both on and off on each call.
        gameObject.transform.FindChild("arrow").gameObject.SetActive(thisCell.isRemoveCell);

        for (int i = -1; i <= 1; i++)
        {
            for (int j = -1; j <= 1; j++)
            {
                if (i == 0 && j == 0) continue;

                // The vertical offset is subtracted, so j = 1 looks at y - 1, which the tables
                // file as top. For example, i = -1, j = 1 checks (x - 1, y - 1) and uses the
                // left-top corners at [0][2].
                GameCell tmpCell = GameCell.GetCell(thisCell.position.x + i, thisCell.position.y - j);

                Transform border = inBorders[i + 1][j + 1];
                Transform outborder = outBorders[i + 1][j + 1];

                if (Mathf.Abs(i) == Mathf.Abs(j))
                {

                    GameCell horCell = GameCell.GetCell(thisCell.position.x + i, thisCell.position.y);
                    GameCell vertCell = GameCell.GetCell(thisCell.position.x, thisCell.position.y - j);

                    // For a non-whole cell, an outer corner appears when all three neighbours
                    // exist and are whole. It also appears when the diagonal slot is empty and the
                    // two edge slots are either both empty or one empty and the other whole. &&
                    // binds tighter than ||, so the first line of that condition forms one group.
                    if (!thisCell.isWhole)
                    {
                        if (tmpCell != null && horCell != null && vertCell != null && tmpCell.isWhole && horCell.isWhole && vertCell.isWhole)
                            outborder.gameObject.SetActive(true);
                        if (tmpCell == null)
                        {
                            if (horCell == null && vertCell != null && vertCell.isWhole || 
                                (vertCell == null && horCell != null && horCell.isWhole) || 
                                (vertCell == null && horCell == null))
                                outborder.gameObject.SetActive(true);
                        }

                        // This skips the background step; the edge iterations still show the
                        // background for a non-whole cell.
                        continue;
                    }
                   
                    // For a whole cell, an inner corner appears when all three neighbours exist
                    // and either none is whole or only the diagonal is whole. An empty slot never
                    // draws an inner corner.
                    if (tmpCell != null && horCell != null && vertCell != null && !tmpCell.isWhole && !horCell.isWhole && !vertCell.isWhole)
                        border.gameObject.SetActive(true);

                    if (tmpCell != null && horCell != null && vertCell != null && tmpCell.isWhole && !horCell.isWhole && !vertCell.isWhole)
                       border.gameObject.SetActive(true);

                    continue;
                }

                // For an edge neighbour, a whole cell draws an inner line toward an existing
                // non-whole cell, and a non-whole cell draws an outer line toward an empty slot.
                // For example, i = 0, j = -1 checks (x, y + 1) and uses the bottom line at [1][0].
                if (thisCell.isWhole)
                {
                    if (tmpCell != null && !tmpCell.isWhole)
                        border.gameObject.SetActive(true);

                }
                else
                {
                    if (tmpCell == null)
                        outborder.gameObject.SetActive(true);
                }


                if (!thisCell.isWhole)
                {
                    bg.gameObject.SetActive(true);
                    continue;
                }
            }
        }
    }

    public void SetShadow(bool visible)
    {
        cellshadow.gameObject.SetActive(visible);
        shadowlefttop.gameObject.SetActive(visible);
        shadowrighttop.gameObject.SetActive(visible);
        shadowleftbottom.gameObject.SetActive(visible);
        shadowrightbottom.gameObject.SetActive(visible);
    }

   public  void SetShadowCellOff()
    {
        cellshadow.gameObject.SetActive(false);
    }

    /// <summary>
    /// j picks a side of shadowsIn from 0 to 3, and any other value throws
    /// IndexOutOfRangeException. The centre shadow is hidden as well.
    /// </summary>
    public void SetShadowInOff(int j)
    {
        cellshadow.gameObject.SetActive(false);

        for (int i = 0; i < 2; i++)
        {
            shadowsIn[j][i].gameObject.SetActive(false);
        }
    }

   /// <summary>
   /// i and j each run from 0 to 2. The four null slots of shadowsOut, such as (0, 1), throw
   /// NullReferenceException when .gameObject is read.
   /// </summary>
   public  void SetShadowOutOff(int i, int j)
    {
        shadowsOut[i][j].gameObject.SetActive(false);
    }
}
