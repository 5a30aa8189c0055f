/*
 * Static device indices for the person and the ghost, which default to 0 and 1.
 */
using UnityEngine;

public class ControllerData {
  public static int personDevice = 0;
  public static int ghostDevice = 1;
}
