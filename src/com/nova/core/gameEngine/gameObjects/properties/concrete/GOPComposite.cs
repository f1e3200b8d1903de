/*
 * Ties a field object to the composite it belongs to. ItemId numbers the piece, and Head points to
 * the owning Composite, which is set after construction through InitHeadComposite.
 */
using com.nova.core.gameEngine.commonEngine;
using com.nova.core.gameEngine.gameObjects.individuals.composite;

namespace com.nova.core.gameEngine.gameObjects.properties.concrete
{
	public class GOPComposite : GOProperty
	{
		private int _itemId;
		private Composite _headComposite;

		public GOPComposite(int itemId = 0): base(GOPNames.COMPOSITE)
		{
			this._itemId = itemId;
		}

		public void InitHeadComposite (Composite head)
		{
			this._headComposite = head;
		}

		public int ItemId
		{
			get
			{
				return this._itemId;
			}
			set
			{
				this._itemId = value;
			}
		}

		public Composite Head
		{
			get
			{
				return this._headComposite;
			}	
		}
		public override object Clone ()
		{
			// The copy's head comes from Head.CloneComposite. When Head is unset, the copy has no
			// head either.
			GOPComposite res = new GOPComposite( this.ItemId );
			if( this.Head!=null )
			{
				res.InitHeadComposite( this.Head.CloneComposite );
			}
			return res;
		}

		public override string Print()
		{
			// The text form is the head's IdObject followed by ItemId.
			return Head.IdObject + ItemId.ToString();
		}
	}
}
