// Stands in for PlayMaker: only its namespace is used (a `using`), so one empty type makes it exist.
namespace HutongGames.PlayMaker
{
	public class Fsm { }
}
