/*
 * Component whose constructor, teardown and walk, slow-walk, run and turn handlers all have empty
 * bodies.
 */
using UnityEngine;
using InterMsg;

public class DisplaySender: MonoBehaviour
{
	public DisplaySender (InterClient ic, DisplayGameObjectMain avatar)
	{
	}

	public void DestroyTheEnd ()
	{
	}

	private void processPlayerWalk ()
	{}

	private void processPlayerSlowWalk ()
	{}

	private void processPlayerRun ()
	{}

	private void processPlayerTurn()
	{}
}
