/*
 * Wraps one pooled particle effect. Setup stores its name, optional sound, offset and a home
 * transform, and Activate places and plays the effect at a transform or at a point. While in play
 * it polls every half second and calls Deactivate once the particle system is no longer alive,
 * which stops it, parents it back to the home transform and marks it free again.
 */
using UnityEngine;

public class PooledParticle : MonoBehaviour
{
	private bool _inPlay = false;
	public bool InPlay
	{
		get{ return _inPlay; }
	}

	private string _particleName;
	public string ParticleName
	{
		get{ return _particleName; }
	}

	private string _sfxID;
	private float _chanceToPlaySound;

	private Vector3 _offset;
	private bool _followParent;

	private ParticleSystem _particle;
	private Transform _player;
	
	
	public void Setup(string pName, string sfxID, float chanceToPlay, Vector3 offset, bool follow, Transform player)
	{
		_particleName = pName;
		_sfxID = sfxID;
		_chanceToPlaySound = chanceToPlay;
		_offset = offset;
		_followParent = follow;
		_player = player;
		// particleSystem is the component shortcut on this GameObject; Activate and Check use the
		// cached value, so Setup must run first.
		_particle = particleSystem;
	}
	
	public void Activate(Transform location, float preWarmAmount)
	{
		_inPlay = true;
		
		if(_followParent)
		{
			// Following parents the effect to the target so it moves with it until Deactivate
			// parents it back home.
			transform.parent = location;	
		}
		transform.position = location.position + _offset;
		transform.rotation = location.rotation;

		// A non-zero preWarmAmount fast-forwards the effect that many seconds, children included
		// and restarting first, then keeps it playing.
		if(preWarmAmount == 0)
			_particle.Play();
		else
		{
			_particle.Play();
			_particle.Simulate(preWarmAmount,true,true);
			_particle.Play();
		}
		
		// The sound plays with probability _chanceToPlaySound, e.g. 0.25 plays on about one
		// activation in four; an empty ID never plays.
		if(_sfxID != string.Empty && Random.Range(0f,1f) < _chanceToPlaySound)
		{
			JalvazoAudio.PlayAndForget(_sfxID, location);
		}
		
		// Each Activate schedules a repeating Check; Deactivate cancels every Check by name.
		InvokeRepeating("Check",.5f,.5f);
	}

	public void Activate(Vector3 location,  float preWarmAmount)
	{
		_inPlay = true;
		
		// This overload sets position only; rotation and parent stay as they were.
		transform.position = location + _offset;
		
		if(preWarmAmount == 0)
			_particle.Play();
		else
		{
			_particle.Play();
			_particle.Simulate(preWarmAmount,true,true);
			_particle.Play();
		}
		
		if(_sfxID != string.Empty && Random.Range(0f,1f) < _chanceToPlaySound)
		{
			JalvazoAudio.PlayAndForget(_sfxID, location);
		}
		
		InvokeRepeating("Check",.5f,.5f);
	}
	
	void Check()
	{
		if(!_particle.IsAlive() && _inPlay)
		{
			Deactivate();
		}
	}
	
	public void Deactivate()
	{
		CancelInvoke("Check");
		
		_particle.Stop();
		
		transform.parent = _player;
		
		transform.position = _player.position;
		
		_inPlay = false;
	}
}
