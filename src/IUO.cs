/*
 * Base behaviour for usable objects: while target is set, each physics step calls OnStay, and the
 * virtual hooks default to doing nothing, with Condition defaulting to true.
 */
using UnityEngine;

[System.Serializable][SerializeField]
public class IUO : MonoBehaviour, IUObject
{
    Creature _creature;

    public Creature target { get{ return _creature;}
        set{
            _creature = value;
        }
    }

	public UsableObject UO;
	
	private void FixedUpdate ()
	{
		if (_creature != null)
			OnStay ();
	}

    public virtual void Initialize()
    {

    }

    public virtual bool Condition(Creature t)
    {
        return true;
    }
    public virtual void OnStay()
    {

    }

    public virtual void OnUse()
    {

    }

    public virtual void OnExit()
    {

    }
}
