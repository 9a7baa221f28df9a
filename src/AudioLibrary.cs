using UnityEngine;

/// <summary>
/// Plays random clips from each category through four shared sources, per-asteroid sources or
/// temporary one-shot sources.
/// </summary>
public class AudioLibrary : MonoBehaviour
{
	// Play one of each of these at random (play one clip per rabbit perhaps)
	public AudioClip[] RabbitDeath;
	public AudioClip[] AsteroidHit;
	public AudioClip[] AsteroidFall;
	public AudioClip[] Endangered; // Play at 20%.
	public AudioClip[] Encouragement; // Ambient music/sounds that change/appear as you approach boss time.
	public AudioClip[] WarningSound; // Play early, to warn you of boss time. only after the moment of despair has passed.
	public AudioClip[] Loser;
	public AudioClip[] MenuSound;
	public AudioClip[] QueueSound;
	public AudioClip[] RabbitSpawn;
	public AudioClip[] Winner;
	
	float volumeTimer = 0f;
	float oldDeathSourceVolume;
	float oldSpawnSourceVolume;
	float oldHitSourceVolume;
	float oldFallSourceVolume;
	
	// Shared audio sources per sound category
	GameObject deathSource;
	GameObject spawnSource;
	GameObject hitSource;
	GameObject fallSource;
	
	float sfxVolume = 0.5f;

	/// <summary>
	/// Copies distance falloff from this object's AudioSource, which must exist or this throws.
	/// </summary>
	void AttachSource(GameObject sourceObj) {
		AudioSource motherSource = gameObject.GetComponent<AudioSource>();
		// Adds a new AudioSource every call, so a second call on the same object adds a second
		// source.
		AudioSource sonSource = sourceObj.AddComponent("AudioSource") as AudioSource;
		sonSource.minDistance = motherSource.minDistance;
		sonSource.maxDistance = motherSource.maxDistance;
		sonSource.volume = sfxVolume; // the new source will automatically begin at main volume
	}
	
	/// <summary>
	/// The new source starts at this object's position and at the saved SFX volume.
	/// </summary>
	GameObject CreateSource(string sourceName) {
			GameObject newSource = new GameObject(sourceName);
			AudioSource motherSource = gameObject.GetComponent<AudioSource>();
			newSource.transform.position = motherSource.transform.position;
			
			// Call a function that attaches an audio source
			AttachSource(newSource);
			return newSource;
	}
	
	public void SetVolume (float newVolume) {
		sfxVolume = newVolume;
		
			// Update all audio sources with the new volume
		if(spawnSource != null) {
		AudioSource spawnSourceSource = spawnSource.GetComponent<AudioSource>();
		spawnSourceSource.volume = oldSpawnSourceVolume = newVolume;
		}
		
		if(deathSource != null) {
		AudioSource deathSourceSource = deathSource.GetComponent<AudioSource>();
		deathSourceSource.volume = oldDeathSourceVolume = newVolume;
		}
		
		if(hitSource != null) {
		AudioSource hitSourceSource = hitSource.GetComponent<AudioSource>();
		hitSourceSource.volume = oldHitSourceVolume = newVolume;
		}
		
		if(fallSource != null) {
		AudioSource fallSourceSource = fallSource.GetComponent<AudioSource>();
		fallSourceSource.volume = oldFallSourceVolume = newVolume;
		}	
	}
	
	/// <summary>
	/// Ducks the shared sources for volumeDuration seconds and saves their previous volumes for
	/// RestoreVolume.
	/// </summary>
	protected void SetVolumeForDuration(float newVolume, float volumeDuration)
	{
		// A second call before the timer runs out resets the timer and keeps the volumes saved by
		// the first.
		bool ducked = volumeTimer > 0;
		volumeTimer = volumeDuration;
	
		if(spawnSource != null) {
		AudioSource spawnSourceSource = spawnSource.GetComponent<AudioSource>();
		if(!ducked) oldSpawnSourceVolume = spawnSourceSource.volume;
		spawnSourceSource.volume = newVolume;
		}
		
		if(deathSource != null) {
		AudioSource deathSourceSource = deathSource.GetComponent<AudioSource>();
		if(!ducked) oldDeathSourceVolume = deathSourceSource.volume;
		deathSourceSource.volume = newVolume;
		}
		
		if(hitSource != null) {
		AudioSource hitSourceSource = hitSource.GetComponent<AudioSource>();
		if(!ducked) oldHitSourceVolume = hitSourceSource.volume;
		hitSourceSource.volume = newVolume;
		}
		
		if(fallSource != null) {
		AudioSource fallSourceSource = fallSource.GetComponent<AudioSource>();
		if(!ducked) oldFallSourceVolume = fallSourceSource.volume;
		fallSourceSource.volume = newVolume;
		}	
	}
	
	/// <summary>
	/// Puts back the volumes saved by SetVolumeForDuration or set since by SetVolume; Update calls
	/// it once the timer ends.
	/// </summary>
	protected void RestoreVolume()
	{	
		if(spawnSource != null) {
		AudioSource spawnSourceSource = spawnSource.GetComponent<AudioSource>();
		spawnSourceSource.volume = oldSpawnSourceVolume;
		}
		
		if(deathSource != null) {
		AudioSource deathSourceSource = deathSource.GetComponent<AudioSource>();
		deathSourceSource.volume = oldDeathSourceVolume;
		}
		
		if(hitSource != null) {
		AudioSource hitSourceSource = hitSource.GetComponent<AudioSource>();
		hitSourceSource.volume = oldHitSourceVolume;
		}
		
		if(fallSource != null) {
		AudioSource fallSourceSource = fallSource.GetComponent<AudioSource>();
		fallSourceSource.volume = oldFallSourceVolume;
		}	
	}
	// Use this for initialization
	void Start () 
	{
		// The SFX volume must be read before the sources are created, since AttachSource applies
		// it.
		sfxVolume = PlayerPrefs.GetFloat("SFX Volume", 0.5f);
		
		if(spawnSource == null)
		{
			spawnSource = CreateSource("Spawn audio");
		}	
		
		if(deathSource == null)
		{	
			// The death source is created under the same name as the spawn source.
			deathSource = CreateSource("Spawn audio");
		}

		if(hitSource == null)
		{
			hitSource = CreateSource("Asteroid Hit audio");
		}

		
		if(fallSource == null)
		{
			fallSource = CreateSource("Asteroid Fall audio");
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Counts down the duck timer and restores volume exactly once, when it crosses zero.
		if(volumeTimer > 0) 
		{
			volumeTimer -= Time.deltaTime;
			if(volumeTimer <= 0)
			{
				RestoreVolume();
			}
		}
	}
	
	// PUBLIC functions
	
	public enum SoundTypes { RabbitDeath, RabbitSpawn, AsteroidFall, AsteroidHit, Infestation, Endangered, Encouragement, QueueSwap, MenuButtonClick, Winner, Loser };	
	
	/// <summary>
	/// Maps a sound type to its player; AsteroidFall has no case because it needs the asteroid
	/// object.
	/// </summary>
	public void PlaySound(SoundTypes soundType)
	{
		switch (soundType)
		{
		case SoundTypes.RabbitDeath:
			PlayRabbitDeath();
			break;

		case SoundTypes.RabbitSpawn:
			PlayRabbitSpawn();
			break;
	
		case SoundTypes.AsteroidHit: 
			PlayAsteroidHit();
			break;
		
		case SoundTypes.Infestation: 
			PlayInfestion();
			break;
		
		case SoundTypes.Endangered: 
			PlayEndangered();
			break;
		
		case SoundTypes.Encouragement: 
			PlayEncouragement();
			break;
		
		case SoundTypes.QueueSwap:
			PlayQueueSwap();
			break;

		case SoundTypes.MenuButtonClick:
			PlayMenuButton();
			break;
		
		case SoundTypes.Winner:
			PlayWinner();
			break;
		
		case SoundTypes.Loser:
			PlayLoser();
			break;
		}
	}	
	
	public void PlayLoser()
	{
		if(Loser.Length > 0)
		{
			int index = Random.Range(0, Loser.Length);
			
			PlayClip(Loser[index]);
		}
	}
	
	public void PlayWinner()
	{
		if(Winner.Length > 0)
		{
			int index = Random.Range(0, Winner.Length);
			
			PlayClip(Winner[index]);
		}
	}
	
	public void PlayMenuButton()
	{
		if(MenuSound.Length > 0)
		{
			int index = Random.Range(0, MenuSound.Length);
			
			PlayClip(MenuSound[index]);
		}
	}
	
	public void PlayQueueSwap()
	{
		if(QueueSound.Length > 0)
		{
			int index = Random.Range(0, QueueSound.Length);
			
			PlayClip(QueueSound[index]);
		}
	}
	
	
	public void PlayEncouragement()
	{
		if(Encouragement.Length > 0)
		{
			int index = Random.Range(0, Encouragement.Length);
			
			PlayClip(Encouragement[index]);
		}
	}
	
	public void PlayEndangered()
	{
		if(Endangered.Length > 0)
		{
			int index = Random.Range(0, Endangered.Length);
			
			// Important clips duck the other sounds while they play.
			PlayClip(Endangered[index], null, true);
		}
	}
	
	public void PlayInfestion()
	{
		if(WarningSound.Length > 0)
		{
			int index = Random.Range(0, WarningSound.Length);
			
			PlayClip(WarningSound[index], null, true);
		}
	}
	
	// Shared hit source
	public void PlayAsteroidHit()
	{
		if(AsteroidHit.Length > 0)
		{
			int index = Random.Range(0, AsteroidHit.Length);
			
			PlayClip(AsteroidHit[index], hitSource);
		}
	}
	
	// Attached to singular source object per asteroid
	public void PlayAsteroidFall(GameObject asteroid)
	{
		if(AsteroidFall.Length > 0)
		{
			// Gives the asteroid its own source, so the sound follows it as it falls.
			AttachSource(asteroid);
			int index = Random.Range(0, AsteroidFall.Length);
			
			PlayClip(AsteroidFall[index], asteroid);
		}
	}
	
	// Shared spawn source
	public void PlayRabbitSpawn()
	{
		if(RabbitSpawn.Length > 0)
		{
			int index = Random.Range(0, RabbitSpawn.Length);
			
			PlayClip(RabbitSpawn[index], spawnSource);
		}
	}
	
	// Shared death source
	public void PlayRabbitDeath()
	{
		if(RabbitDeath.Length > 0)
		{	
			int index = Random.Range(0, RabbitDeath.Length);
			
			PlayClip(RabbitDeath[index], deathSource);

		}
	}
	
	
	// PRIVATE UTILITY FUNCTION
	protected void PlayClip(AudioClip toPlay, GameObject sourceObj = null, bool important = false)
	{
		bool oneShot = false;
		AudioSource motherSource = gameObject.GetComponent<AudioSource>();
		
		// If no object was passed, set up a new source
		if(sourceObj == null)
		{
			sourceObj = CreateSource("One shot audio");
			
			sourceObj.transform.position = motherSource.transform.position;
			oneShot = true;
		}
		
		AudioSource source = sourceObj.GetComponent<AudioSource>();
		
		// A busy shared source skips the new clip instead of cutting off the one playing.
		if(!source.isPlaying)
		{
			// need to duck other sound to "important" level
			if(important)
			{
				// easing silent to very quiet for most of attention time
				SetVolumeForDuration(0.1f, toPlay.length);	
			}
			source.clip = toPlay;
			source.Play();
		
			// If the source was busy, a one-shot source is never destroyed; that can only happen
			// if it was playing, which a fresh one is not.
			if(oneShot)
				Destroy(sourceObj, toPlay.length);
		}
	}
}
