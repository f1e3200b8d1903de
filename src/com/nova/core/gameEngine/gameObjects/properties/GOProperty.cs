/*
 * Base class for every object property. A property is known by the name given to the constructor,
 * and subclasses override Clone so copies keep their concrete type.
 */
using com.nova.core.gameEngine.gameObjects.common;
using com.nova.core.debug;

namespace com.nova.core.gameEngine.gameObjects.properties
{
	public class GOProperty : GameObjectBase, IPrint
	{
		public GOProperty (string name) : base (name)
		{
		}	

		public override object Clone ()
		{
			return new GOProperty (Name);
		}

		public virtual string Print()
		{
			return " " + Name + " ";
		}
	}
}
