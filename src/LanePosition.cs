using System.Linq;

public class LanePosition {

	public static readonly LanePosition[] Lanes = { new LanePosition(-2), new LanePosition(0), new LanePosition(2) };

	public readonly float CentralLanePosition;

	private LanePosition(float centralLanePosition) {
		CentralLanePosition = centralLanePosition;
	}

	public static LanePosition Nearest(float x) {
		return Lanes.OrderBy(lane => System.Math.Abs(lane.CentralLanePosition - x)).First();
	}
}
