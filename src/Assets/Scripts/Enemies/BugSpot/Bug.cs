/*
 * Moves the object along a looping list of local-space waypoints, gliding from wherever it is
 * toward the next point and restarting the glide when it is nearly there. OnEnable picks a start
 * index and launches the Fly coroutine, which advances the index through NextPoint on every cycle.
 * RandomizeFlightPattern replaces the waypoint list, so it only takes effect from the next glide.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Bug : MonoBehaviour
{
  public int amountOfPoints = 4;
  public float ovalFactor = 0.1f;
  public Vector2 radius = new Vector2(1.5f, 2f);
  public float speed = 0.08f;
  public float atPointSize = 0.25f;
  public List<Vector2> points = new List<Vector2>(4);
  public bool oval;
  public bool onlyShowIfSelected = true;
  public bool showGizmos;
  public bool showCircleOptions;
  public Color gizmosColour = Color.red;
  private int currentIndex;
  private Vector2 currentPoint;

  private void OnEnable()
  {
    this.currentIndex = CRandom.Range(0, this.points.Count - 1);
    this.currentPoint = this.points[this.currentIndex];
    this.StartCoroutine(this.Fly());
  }

  /// <summary>
  /// Each call lerps from the position it started at toward currentPoint, adding speed to the lerp
  /// factor once per frame. With speed 0.08 the loop runs 12 frames to reach 0.96, so the bug
  /// covers about 96% of the way. It then starts a fresh coroutine, which begins from that spot.
  /// </summary>
  private IEnumerator Fly()
  {
    this.NextPoint();
    Vector2 startPos = (Vector2) this.transform.localPosition;
    float timer = 0.0f;
    while ((double) timer < 0.949999988079071)
    {
      timer += this.speed;
      this.transform.localPosition = (Vector3) Vector2.Lerp(startPos, this.currentPoint, timer);
      yield return (object) null;
    }
    this.StartCoroutine(this.Fly());
  }

  private void NextPoint()
  {
    ++this.currentIndex;
    // Wraps past the last waypoint back to index 0 so the path loops.
    if (this.currentIndex > this.points.Count - 1)
      this.currentIndex = 0;
    this.currentPoint = this.points[this.currentIndex];
  }

  /// <summary>
  /// Rolls new circle settings, then rebuilds the points from whatever GenerateCircle makes of them
  /// and the current local position.
  /// </summary>
  public void RandomizeFlightPattern()
  {
    this.amountOfPoints = CRandom.Range(20, 36);
    this.ovalFactor = CRandom.Range(0f, 10f);
    this.radius.x = CRandom.Range(1f, 3f);
    this.radius.y = (float) CRandom.Range(this.radius.x, 5f);
    this.oval = ExtraFunctions.RandomValue(5, 6);
    this.gizmosColour = ExtraFunctions.RandomColour();
    this.points = ExtraFunctions.GenerateCircle(this.points, this.amountOfPoints, this.ovalFactor, this.radius, this.oval, new Vector2[1]
    {
      (Vector2) this.transform.localPosition
    });
  }
}
