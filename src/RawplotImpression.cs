/*
 * Tracks its definition as soon as one is found, then destroys itself.
 */
using UnityEngine;

public class RawplotImpression : RawPlotBehaviour {

	protected override void OnGotValidDefintion () {
		base.OnGotValidDefintion();
		Rawplot.Track(definition);
		Destroy(this);
	}
}
