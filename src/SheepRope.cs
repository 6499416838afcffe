/*
 * A pooled rope object linked to a Ropers instance. It caches half of its serialized length,
 * reports its visual's sprite state so it can be pooled correctly, and returns itself to the
 * storage pool on Hide. Killing it forwards a hit from the current player to its Ropers.
 */
using UnityEngine;

// канат распрыгунов.
public class SheepRope : PlayObject
{
	/// на какой распрыгун подвязан этот канат
	private Ropers m_ropers;
	
	/// визуал.
	public Cmp_SheepRopeVisual visual;

	[SerializeField]
	private float m_length;
	/// длинна.
	public float GetLength() { return m_length; }

	private float m_halfLength;
	/// половина длинны.
	public float GetHalfLength() { return m_halfLength; }

	private Rigidbody selfRigidBody;
	public Rigidbody SelfRigidBody { get { return selfRigidBody; } }
	
	private PlayObjectStorage storage;
	private GameInfo gameInfo;

	public override string GetKeyName()
	{
		return "_other/SheepRope";
	}
	public override void Initialize(bool firstInit)
	{
		if (firstInit)
		{
			// Derived once from the serialized length; for example, a length of 4 gives 2.
			m_halfLength = m_length * 0.5f;
			selfRigidBody = rigidbody;
			storage = PlayObjectStorage.GetInstance();
			gameInfo = GameInfo.GetInstance();
		}
	}

	// установить доступ к объекту распрыгунов.
	public void SetRopers(Ropers ropers)
	{
		m_ropers = ropers;
	}
	
	/// получить родителя-распрыгуны.
	public Ropers GetRopers()
	{
		return m_ropers;
	}
	
	/// спрятать канат обратно в пул.
	public void Hide()
	{
		// The active check stops a rope that is already inactive from being deactivated again.
		if (gameObject.active)
		{
			storage.DeactivatePlayObject(this);
		}
	}

    public void GetInfoAboutSprite(out int spriteIndex, out int type)
    {
        visual.GetInfoAboutSprite(out spriteIndex, out type);
	}

	public override void KillPlayObject()
	{
		base.KillPlayObject();
		// SetRopers must have been called before a kill, because the hit goes through m_ropers.
		m_ropers.Hit(gameInfo.Player);
	}
}
