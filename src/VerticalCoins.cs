using UnityEngine;

public class VerticalCoins : MonoBehaviour {

	public int Value;
}
