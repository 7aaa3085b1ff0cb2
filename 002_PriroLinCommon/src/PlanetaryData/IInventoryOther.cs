/*
 * Settable stock for one planet id and colony name: troops as a long, and torpedoes, missiles and
 * probes as doubles.
 */
namespace PriroLin.Common.PlanetaryData;

public interface IInventoryOther
{
	string PlanetId {
		get;
		set;
	}
	string ColonyName {
		get;
		set;
	}
	long Troops {
		get;
		set;
	}
	double Torpedoes {
		get;
		set;
	}
	double Missiles {
		get;
		set;
	}
	double Probes {
		get;
		set;
	}
}
