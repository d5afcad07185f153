/// <summary>
/// Something the runner bumps into; kickBack is how far the hit pushes the runner back.
/// </summary>
public interface IObstacle
{
	float kickBack { get; }
}
