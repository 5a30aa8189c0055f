using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the level's persons and the conga line. The main person leads the line; the first person
/// registered becomes the main person.
/// </summary>
public class PersonManager : Entity
{
	List<Person> persons = new List<Person>();
	List<Person> conga = new List<Person>();

	public void RegisterPerson(Person person)
	{
		persons.Add(person);
		if (GetMainPerson() == null)
		{
			SetMainPerson(person);
		}
	}

	/// <summary>
	/// It leaves the line, and the one behind the main person takes its place.
	/// </summary>
	public void RemovePerson(Person person)
	{
		persons.Remove(person);
		conga.Remove(person);
	}

	public Person GetMainPerson()
	{
		return conga.Count > 0 ? conga[0] : null;
	}

	public void SetMainPerson(Person person)
	{
		conga.Remove(person);
		conga.Insert(0, person);
	}

	public uint GetCongaSize()
	{
		return (uint)conga.Count;
	}

	public bool IsInConga(Person person)
	{
		return conga.Contains(person);
	}

	public Person GetPersonAhead(Person person)
	{
		int index = conga.IndexOf(person);
		return index > 0 ? conga[index - 1] : null;
	}

	public void JoinConga(Person person)
	{
		if (!conga.Contains(person))
		{
			conga.Add(person);
		}
	}

	/// <summary>
	/// Puts every known person that is not in the line at its end.
	/// </summary>
	public void DebugLinkPersons()
	{
		foreach (Person person in persons)
		{
			JoinConga(person);
		}
	}

	public void TriggerEffect(Barrel barrel)
	{
		foreach (Person person in conga.ToArray())
		{
			barrel.AddEffect(person);
		}
	}
}
