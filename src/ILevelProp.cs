/// <summary>
/// Something placed along the track that can be switched on and put back for reuse.
/// </summary>
public interface ILevelProp
{
	void Activate();
	void Reset();
	void RecalculateTimeTillActivation();
}
