/*
 * Drives one flying candy. candyWithType picks its sprite and launch state, OnUpdate integrates
 * the SSPhysicsAnimation values each frame, and the candy is pooled or destroyed once it leaves
 * the screen. Off-screen candies other than the bad and colored power types count as misses and
 * update EatCandy's static combo, score and time flags. A tongue trigger sets isHitTongue, which
 * stops the physics step and makes OnUpdate rescale the candy from the tongue's y scale. While
 * Hero.typeAnimation is "purple", a candy that comes within kPurplePowerRadius of the tongue tip
 * is pulled toward it for the rest of its flight. ResetBasicInfo and physics.ResetSelf run on
 * reuse so no state carries over from a previous flight.
 */
using UnityEngine;

public class Candy : PooledGameObjectScript 
{
	public const float kDefaultCandySpeed = 0.7f;
	/// <summary>
	/// -1 doubles as the "not given" marker for every optional candyWithType argument, so a caller
	/// cannot pass -1 itself as a real value.
	/// </summary>
	public const float kDefaultInputValue = -1f;

	private const float oriPosition = -180f;
	private const float kGravity = -400f;
	/// <summary>
	/// Margin in local units: a candy is removed once y drops below -100 or x passes Screen.width +
	/// 100.
	/// </summary>
	private const float MIN_Y = 100f;
	private const float kPurplePowerRadius = 300f;	// Distance from the tongue tip
	private const float kPurplePowerSuckingPower = 25000f;	// The suction power

	private int candyType;

	public tk2dSprite candySprite;
	public tk2dSprite candyLightSprite;

	/// <summary>
	/// Owned per candy; OnUpdate reads and writes its fields each frame, and OnGameObjectReused
	/// zeroes them.
	/// </summary>
	private SSPhysicsAnimation physics = new SSPhysicsAnimation();

	private float candySpeed;
	private float angularRotation = 0f;

	// OffSetY = Tounge Scale
	private float offsetY = -1f;

	// tongue is hit ?
	private bool isHitTongue = false;

	/// <summary>
	/// Latched true the first time the candy comes within kPurplePowerRadius of the tip in purple
	/// mode, and cleared only by ResetBasicInfo, so suction continues even if the candy later
	/// drifts out of range.
	/// </summary>
	private bool seenTongue_ = false;

	public GameObject particleObj;
	public GameObject sub2ScoreObj;

	private bool isGenParticle = false;

	/// <summary>
	/// Depth slot taken from the pool in Start and returned in OnDestroy; it is kept across pool
	/// reuse and reapplied to z by ResetBasicInfo.
	/// </summary>
	private int mZIndex = 0;
	
	// Use this for initialization
	void Start () 
	{
		mZIndex = GameObjectPool.INSTANCE.TakeCandyZIndex();

		ResetBasicInfo();
	}

	#region overrides PooledGameObjectScript
	/// <summary>
	/// Restores per-flight state: z from mZIndex, unit scale (undoing any tongue rescale), zero
	/// rotation, and cleared particle, tongue and suction flags.
	/// </summary>
	void ResetBasicInfo()
	{
		Vector3 pos = this.gameObject.transform.localPosition;
		pos.z = this.mZIndex;
		this.gameObject.transform.localPosition = pos;
		this.gameObject.transform.localScale = new Vector3(1, 1, 1);
		
		this.angularRotation = 0;
		this.isGenParticle = false;
		this.offsetY = kDefaultInputValue;
		this.isHitTongue = false;
		this.seenTongue_ = false;
	}

	protected override void OnGameObjectReused()
	{
		// if there is previous data not yet cleared
		ResetBasicInfo();
		// candyWithType sets only linearVelocity, linearAcceleration.y and angularVelocity, so
		// linearAcceleration.x and angularAcceleration depend on this reset to start at zero.
		this.physics.ResetSelf();
	}
	#endregion overrides PooledGameObjectScript

	private void OnRestartGame()
	{
		Destroy(this.gameObject);
	}
	
	// Update is called once per frame
	protected override void OnUpdate () 
	{
		// Only the bottom and right edges remove a candy; candyWithType starts candies at x =
		// -192.5, left of any removal bound.
		if (this.gameObject.transform.localPosition.y < -MIN_Y || this.gameObject.transform.localPosition.x > (Screen.width + MIN_Y))
		{
			// Bad candies and the red, blue and green power candies may fall away without penalty;
			// every other type counts as a miss.
			if (this.candyType != (int)CandyTypeTable.CandyBad1 && 
			    this.candyType != (int)CandyTypeTable.CandyBad2 && 
			    this.candyType != (int)CandyTypeTable.CandyRed &&
			    this.candyType != (int)CandyTypeTable.CandyBlue &&
			    this.candyType != (int)CandyTypeTable.CandyGreen)
			{
				StatisticModel.INSTANCE.AddAmount(1f, STCountType.COUNT_CANDY_MISSES);
				// Consumed by EatCandy.Update, which in mode 0 takes 2 seconds off the timer and
				// clears the flag.
				EatCandy.isLessTime = true;
				EatCandy.comboNumber = 0;
				if(GameManager.modeGame == 1)
				{
					Hero.IsCandyMissed = true;
					BackGround.isEartQuake = true;
					// In purple mode a miss still resets the combo but costs no score; otherwise 2
					// points are removed, floored at 0, so a score of 1 becomes 0.
					if(Hero.typeAnimation != "purple")
					{
						Instantiate(this.sub2ScoreObj, new Vector3(this.transform.localPosition.x - 50, 118, this.transform.localPosition.z), Quaternion.identity);
						if(EatCandy.score >= 2)
						{
							EatCandy.score -= 2;
						}
						else
						{
							EatCandy.score = 0;
						}
					}
				}
			}

			this.DestroyOrPutOnPool();
		}
		else // Move candies
		{
			if (isHitTongue == true)
			{
				// Re-read each frame because the tongue scale changes while the candy is on it.
				// The candy's y scale becomes the inverse of the tongue's, e.g. a tongue scale of
				// 0.5 gives 2, and the zero check keeps the division defined.
				this.getOffsetY();
				if (this.offsetY != 0)
				{
					this.gameObject.transform.localScale = new Vector3(1, 1/this.offsetY , 1);
				}
			}

			float vecForceX = 0f;
			float vecForceY = 0f;

			// Cheap per-axis box check first; the exact Euclidean distance is computed only for
			// candies inside the 300-unit square.
			if(Hero.typeAnimation == "purple")
			{
				float vX = Mathf.Abs(this.transform.localPosition.x - this.getTipPosition().x);
				float vY = Mathf.Abs(this.transform.localPosition.y - this.getTipPosition().y);
				if(seenTongue_ == false && vX < kPurplePowerRadius && vY < kPurplePowerRadius)
				{
					float dist = Vector3.Distance(this.transform.localPosition, this.getTipPosition());
					if(dist <= kPurplePowerRadius)
					{
						seenTongue_ = true;
					}
				}
			}

			if(seenTongue_)
			{
				// Direction from the candy to the tip, with x and y scaled to unit length and z
				// passed through and ignored afterwards. Example: an offset of (30, 40) becomes
				// (0.6, 0.8), giving a force of (15000, 20000).
				Vector3 suckingVec = this.Normalize(new Vector3(
					-this.transform.localPosition.x + this.getTipPosition().x, 
					-this.transform.localPosition.y + this.getTipPosition().y, 
					this.transform.localPosition.z));
				vecForceX = suckingVec.x * kPurplePowerSuckingPower;
				vecForceY = suckingVec.y * kPurplePowerSuckingPower;
			}

			// A candy on the tongue skips all motion, so the suction force and gravity have no
			// effect on it.
			if (this.isHitTongue == false)
			{

				// Frame time scaled by candySpeed (default 0.7), so a lower speed slows gravity,
				// suction and rotation alike.
				float timeChange = Time.deltaTime * candySpeed;
		
				// change linear velocity to match acceleration
				if (this.physics.linearAcceleration.x != 0)
				{
					this.physics.linearVelocity.x += this.physics.linearAcceleration.x * timeChange;
				}
				if (this.physics.linearAcceleration.y != 0)
				{
					this.physics.linearVelocity.y += this.physics.linearAcceleration.y * timeChange;
				}

				if(vecForceX != 0)
				{
					this.physics.linearVelocity.x += vecForceX * timeChange;
				}
				if(vecForceY != 0)
				{
					this.physics.linearVelocity.y += vecForceY * timeChange;
				}

				// move candy based on velocity
				this.gameObject.transform.localPosition = new Vector3(
					this.gameObject.transform.localPosition.x + this.physics.linearVelocity.x * timeChange,
					this.gameObject.transform.localPosition.y + this.physics.linearVelocity.y * timeChange,
					this.gameObject.transform.localPosition.z);

				// change angular velocity to match angular acceleration
				if (this.physics.angularAcceleration != 0)
				{
					this.physics.angularVelocity += this.physics.angularAcceleration * timeChange;
				}
		
				// rotate candy based on angular velocity
				angularRotation += this.physics.angularVelocity * timeChange;
				this.gameObject.transform.localRotation = Quaternion.Euler(0, 0, angularRotation);
			}
		}
	}

	/// <summary>
	/// These overloads fill every omitted argument with kDefaultInputValue, so all launch values
	/// come from the default random ranges.
	/// </summary>
	public void candyWithType (int candyType)
	{
		candyWithType(candyType, kDefaultInputValue,
		              kDefaultInputValue, kDefaultInputValue,
		              kDefaultInputValue, kDefaultInputValue,
		              kDefaultInputValue, kDefaultInputValue);
	}

	public void candyWithType (int candyType, float inputSpeed)
	{
		candyWithType(candyType, inputSpeed, kDefaultInputValue, kDefaultInputValue,
		              kDefaultInputValue, kDefaultInputValue,
		              kDefaultInputValue, kDefaultInputValue);
	}

	/// <summary>
	/// Sets the sprite and the launch physics. Each percentage argument maps into a fixed range as
	/// (value ± random) × range width + range start, and -1 selects the plain default range
	/// instead.
	/// </summary>
	public void candyWithType (int candyType, float inputSpeed, 
	                           float inputStartingY, float inputStartingYRandom,
	                           float inputForceY, float inputForceYRandom,
	                           float inputForceX, float inputForceXRandom)
	{
		this.candyType = candyType;
		
		// if light candy
		this.candyLightSprite.renderer.enabled = false;
		
		if (candyType == (int)CandyTypeTable.CandyOrangeMore)
		{
			float randomValue = Random.value;
			int spriteIndex;
			// Splits Random.value into thirds: below 0.33 gives variant 1, above 0.66 gives
			// variant 2, and the middle band gives variant 3.
			if (randomValue < 0.33f)
			{
				spriteIndex = 1;
			}
			else if (randomValue > 0.66f)
			{
				spriteIndex = 2;
			}
			else
			{
				spriteIndex = 3;
			}

			this.candySprite.SetSprite("candy11-" + spriteIndex);
		}
		else
		{
			this.candySprite.SetSprite("candy" + candyType);
		}
		this.candySprite.Build();
		
		// The glow overlay is shown only for these four types; it was disabled above, so a reused
		// candy loses any previous glow.
		if (candyType == (int)CandyTypeTable.CandyYellow ||			// 黄
		    candyType == (int)CandyTypeTable.CandyOrange ||			// 橙
		    candyType == (int)CandyTypeTable.CandyYellowMore ||		// 大黄
		    candyType == (int)CandyTypeTable.CandyPower)
		{
			this.candyLightSprite.renderer.enabled = true;
			this.candyLightSprite.SetSprite("candy" + candyType + "-light");
			this.candyLightSprite.Build();
		}
		
		// starting location and horizontal velocity relative to the screen (centered on zero)
		float candyStartingX = -192.5f;
		
		this.candySpeed = kDefaultCandySpeed;
		// Only a positive, explicitly given speed overrides the 0.7 default.
		if (inputSpeed != kDefaultInputValue && inputSpeed > 0)
		{
			this.candySpeed = inputSpeed;
		}

		float randomSettingBottom = 480 + 0;
		float randomSettingTop = 128 ;	// 128
		float candyStartingY;
		if (inputStartingY == kDefaultInputValue) 
		{
			// The default start height is uniform between 128 and 480.
			candyStartingY = Random.Range (randomSettingTop, randomSettingBottom);
			this.gameObject.transform.localPosition = new Vector3(candyStartingX, candyStartingY, this.gameObject.transform.localPosition.z);
		}
		else
		{
			float actualStartingY = inputStartingY;
			float actualStartingYRandom = inputStartingYRandom;
			if (inputStartingYRandom == kDefaultInputValue)
			{
				actualStartingYRandom = 0f;
			}

			float randomSettingDelta = randomSettingBottom - randomSettingTop;
			// The percentage is mapped onto the 352-unit band: startingY 0.5 with random 0.2 gives
			// Random.Range(105.6, 246.4) + 128, that is 233.6 to 374.4.
			float randomStartingYBottom = (actualStartingY - actualStartingYRandom) * randomSettingDelta;
			float randomStartingYTop = (actualStartingY + actualStartingYRandom) * randomSettingDelta;
			candyStartingY = Random.Range (randomStartingYBottom, randomStartingYTop);
			candyStartingY += randomSettingTop;

			this.gameObject.transform.localPosition = new Vector3(candyStartingX, candyStartingY, this.gameObject.transform.localPosition.z);
		}

		float forceYBottom = 400;
		float forceYTop = 320;
		float forceY;
		if (inputForceY == kDefaultInputValue)
		{
			forceY = Random.Range (forceYTop, forceYBottom);
		} 
		else
		{
			float actualForceY = inputForceY;
			float actualForceYRandom = inputForceYRandom;
			if (inputForceYRandom == kDefaultInputValue)
			{
				actualForceYRandom = 0f;
			}
			
			float randomSettingDelta = forceYBottom - forceYTop;
			float randomForceYBottom = (actualForceY - actualForceYRandom) * randomSettingDelta;
			float randomForceYTop= (actualForceY + actualForceYRandom) * randomSettingDelta;
			// Same mapping on the 80-unit band above 320: 0.9 ± 0.1 gives 384 to 400.
			forceY = Random.Range (randomForceYBottom, randomForceYTop);
			forceY += forceYTop;
		}

		float forceXBottom = 500;
		float forceXTop = 250;
		float forceX;
		if (inputForceX == kDefaultInputValue)
		{
			forceX = Random.Range (forceXTop, forceXBottom);
		} 
		else
		{
			float actualForceX = inputForceX;
			float actualForceXRandom = inputForceXRandom;
			if (inputForceXRandom == kDefaultInputValue)
			{
				actualForceXRandom = 0f;
			}
			
			float randomSettingDelta = forceXBottom - forceXTop;
			float randomForceXBottom = (actualForceX - actualForceXRandom) * randomSettingDelta;
			float randomForceXTop= (actualForceX + actualForceXRandom) * randomSettingDelta;
			// Same mapping on the 250-unit band above 250: 0.1 ± 0.1 gives 250 to 300.
			forceX = Random.Range (randomForceXBottom, randomForceXTop);
			forceX += forceXTop;
		}

		// the arguments inserted to the function are from 0.0f to 1.0f - this calculates the actual level on the data list
		float forceYMulConstant = 384f ;
		
		float velHeightBound = 8.0f;			// the higher --> the bubble tends to go up faster
		float velVelocityFactor = 2.3f;			// the higher --> the bubble tends to be faster
		// Lower starts get more lift. At y = 320 this is 1, giving cons 0.875 and convalue about
		// 1.43; at y = 128 it is 1.5, giving cons 0.8125 and convalue about 1.65.
		float forceHeightConst = (768 - (this.gameObject.transform.localPosition.y - 320)) / forceYMulConstant - 1; 
		float cons = 1 - forceHeightConst / velHeightBound;

		float convalue = forceHeightConst / velVelocityFactor + 1;

		this.physics.linearVelocity.y = forceY * convalue;
		// Weaker vertical throws get extra horizontal speed: forceY 360 gives a factor of 1.08,
		// and forceY 400 gives 1.
		float forceFactor = 1 + (forceYBottom - (forceY)) / 500f;
		this.physics.linearVelocity.x = forceX * cons * forceFactor;
		
		this.physics.linearAcceleration.y = kGravity;
		float maxAngularAcceleration = 60f;
		if (candyType == (int)CandyTypeTable.CandyYellow ||		// 黄
		    candyType == (int)CandyTypeTable.CandyOrange ||		// 橙
		    candyType == (int)CandyTypeTable.CandyYellowMore)	// 大黄
		{
			maxAngularAcceleration *= 4;
		}
		
		// angular velocity setup
		float angularAccel = Random.Range(-1f, 1f) * maxAngularAcceleration;
		this.physics.angularVelocity = angularAccel;
	}

	private void bounce()
	{
		// Reverses horizontal motion at half speed, e.g. 300 becomes -150, and replaces vertical
		// velocity with a fresh upward 150 to 200.
		this.physics.linearVelocity.x = -this.physics.linearVelocity.x / 2;
		this.physics.linearVelocity.y = 0;

		float randforceY = UnityEngine.Random.Range(150f, 200f);
		this.physics.linearVelocity.y = randforceY;
	}
	
	public int getCandyType()
	{
		return candyType;
	}

	//collision listeners
	private void OnTriggerEnter(Collider obj)
	{
		if(obj.tag == "Tongue")
		{
			// Only candies to the right of x = 0, touching a tongue with positive y scale, can
			// stick.
			if (this.transform.localPosition.x > 0)
			{	
				if(Tongue.Instance.gameObject.transform.localScale.y > 0)
				{
					if (!this.isGenParticle) 
					{ 
						// The flag limits each flight to one particle burst, even if the trigger
						// fires again.
						this.isGenParticle = true;
						Instantiate(this.particleObj, this.transform.localPosition, Quaternion.identity);
					}
					this.gameObject.transform.localRotation = Quaternion.Euler(0, 0, 0);
					this.getOffsetY();
					// From here OnUpdate stops moving the candy and rescales it from the tongue
					// each frame.
					this.isHitTongue = true;
				}
			}
		}
	}

	private void getOffsetY()
	{
		this.offsetY = Tongue.Instance.tongueObj.transform.localScale.y;
	}

	/// <summary>
	/// The tip is the cached hero position offset by (50, 53), plus 500 units per unit of tongue y
	/// scale; a scale of 0.4 puts it 253 above the hero. It takes the candy's own z, so the
	/// distance tests ignore depth.
	/// </summary>
	public Vector3 getTipPosition()
	{
		Vector3 tipPoint = new Vector3(0, 0, 0);

		tipPoint = new Vector3()
		{
			x = GameObjectCacher.INSTANCE.GetCachedGameObject(CachedGameObjectName.HERO).transform.localPosition.x + (50),
			y = GameObjectCacher.INSTANCE.GetCachedGameObject(CachedGameObjectName.HERO).transform.localPosition.y + (53) + 
				(500 * Tongue.Instance.tongueObj.transform.localScale.y),
			z = this.transform.localPosition.z,
		};

		return tipPoint;
	}

	/// <summary>
	/// Scales x and y to unit length while copying z, so only the 2D direction is normalised.
	/// </summary>
	public Vector3 Normalize(Vector3 pPoint)
	{
		Vector3 ret = new Vector3(0, 0, 0);

		float l = 1 / Mathf.Sqrt (pPoint.x * pPoint.x + pPoint.y * pPoint.y);
		ret = new Vector3(l * pPoint.x, l * pPoint.y, pPoint.z);

		return ret;
	}

	protected override void OnGamObjectPutOnPool()
	{
		// Detaches the candy from its parent before it waits in the pool.
		this.gameObject.transform.parent = null;
	}

	private void OnDestroy()
	{
		// Returns the z slot taken in Start; this is skipped when no pool instance exists.
		if (GameObjectPool.INSTANCE != null)
		{
			GameObjectPool.INSTANCE.UnTakeCandyZIndex(mZIndex);
		}
	}
} // public class Candy : PooledGameObjectScript
