/*
 * An altar that, when used, switches two groups of objects off and on, applies a buff to the
 * current target, and then refuses use until timeUseOffset seconds have passed.
 */
using UnityEngine;

public class UO_Altar : IUO
{
	public Buff effect;
	private float _time;

    public GameObject[] disableOnUse, enableOnUse;
    public float timeUseOffset;

    public override bool Condition(Creature t)
	{
		// _time starts at 0, so the first use is allowed; a use at time 10 with an offset of 30
		// blocks further use until Time.time passes 40.
		return _time < Time.time;
	}

	public override void OnUse()
	{
        if (disableOnUse != null && disableOnUse.Length > 0)
            foreach (var item in disableOnUse)
                item.SetActive(false);

        if (enableOnUse != null && enableOnUse.Length > 0)
            foreach (var item in enableOnUse)
                item.SetActive(true);

        // apply buff
        target.AddEffect(effect);
		_time = Time.time + timeUseOffset;
	}
}
