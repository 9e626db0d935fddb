/// <summary>
/// The look of a card's action in battle; the server decides its effect.
/// </summary>
public enum SkillType {
	Fire,
	Ice,
	Lightning,
	SlashAttack,
	AirAttack,
	Heal,
	Stun,
	Inhibit,
	Meditation
}
