/// <summary>
/// The status icon a card shows for a while after an effect.
/// </summary>
public enum EffectIcon {
	e_attack,
	e_buff,
	e_counter,
	e_debuff,
	e_dot,
	e_heal,
	e_immune,
	e_revive,
	e_speed,
	e_stun,
	e_taunt
}
