using System;
using UnityEngine;

/// <summary>
/// Attach this script to emit all particle systems in a prefab.
/// Use this to work with offline rendered particle systems,
/// or just for testing particle effects.
/// </summary>
public class ParticleSimulator : MonoBehaviour
{
    /// <summary>
    /// Description of a simulation.
    /// </summary>
    [System.Serializable]
	public class Simulation
	{
        /// <summary>
        /// Start time.
        /// </summary>
		public float time;

        /// <summary>
        /// Particle emitter.
        /// </summary>
		public ParticleEmitter emitter;
	}

    /// <summary>
    /// Simulation list.
    /// </summary>
	public Simulation[] simulations;
	
	/// <summary>
    /// Called at object instantiation.
    /// </summary>
	void Awake () {
		
		// Advances each emitter by its time at load, so the effect appears already in progress. A
		// null emitter throws here.
		foreach (Simulation sim  in simulations)
			sim.emitter.Simulate(sim.time);
	}
	
}
