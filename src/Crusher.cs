/*
 * Turns the contact normals of a Person's collision into axis-aligned impacts. It hands each
 * impact to the person and records it per person, so all of them can be removed from the person
 * when the collision ends.
 */
using UnityEngine;
using System.Collections.Generic;

public class Crusher : BaseMonoBehaviour {
  private Dictionary<Person, List<Impact>> activeImpacts =
      new Dictionary<Person, List<Impact>>();

  public void OnCollisionEnter2D(Collision2D collision) {
    Person person = GetEntity<Person>(collision.collider);
    if (person != null) {
      const float ACCEPTABLE_ANGLE_MAX = 0.5f;
      for (int i = 0; i < collision.contacts.Length; ++i) {
        Vector2 normal = collision.contacts[i].normal;
        // A normal counts on an axis when that axis's component exceeds 0.5. For example, (0.7,
        // 0.7) adds both an x and a y impact, while (0.3, 0.95) adds only a y impact.
        if (Mathf.Abs(normal.x) > ACCEPTABLE_ANGLE_MAX) {
          // The sign of the component becomes -1 or +1 along that axis.
          AddImpact(person, new Vector2i(Mathf.RoundToInt(Mathf.Sign(normal.x)), 0));
        }
        if (Mathf.Abs(normal.y) > ACCEPTABLE_ANGLE_MAX) {
          AddImpact(person, new Vector2i(0, Mathf.RoundToInt(Mathf.Sign(normal.y))));
        }
      }
    }
  }

  void AddImpact(Person person, Vector2i dir) {
    if (!activeImpacts.ContainsKey(person)) {
      activeImpacts.Add(person, new List<Impact>());
    }
    Impact impact = new Impact();
    impact.from = dir;
    impact.time = Time.time;
    person.AddImpact(impact);
    activeImpacts[person].Add(impact);
  }

  public void OnCollisionExit2D(Collision2D collision) {
    Person person = GetEntity<Person>(collision.collider);
    if (person != null) {
      List<Impact> impacts = activeImpacts[person];
      for (int i = 0; i < impacts.Count; ++i) {
        person.RemoveImpact(impacts[i]);
      }
      // The list is cleared rather than removed, so the same person reuses it on the next contact.
      impacts.Clear();
    }
  }
}
