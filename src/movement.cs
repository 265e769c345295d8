/*
 * Drives an endless vertical river run: each frame it moves the player object forward by a speed
 * kept in PlayerPrefs, steers it sideways by device tilt, and lays a new road tile ahead once it
 * passes a threshold. Timed callbacks set up in Start keep spawning obstacles and pickups a fixed
 * distance ahead of the player. Screen taps are routed through a 3D raycast to the pause menu and
 * race buttons. Trigger and collision callbacks count pickups and end the level, passing the
 * outcome to the "Game Over" scene through PlayerPrefs.
 */
using UnityEngine;
public class movement:MonoBehaviour {
	RaycastHit hit;
	public GameObject car;
	public GameObject road;
	public float trgtpos=0;
	public float creatpos=0;
	public float carpos=0;
	public GameObject enemyBoat;
	public GameObject stone;
	public GameObject wood;
	public GameObject coin;
	public GameObject star;
	public GameObject level_name;
	public float speed = 1.5f;
	float pref2pos;
	float pref2pos2;
	bool pressed;
	
	public GameObject btnmenu;
	public GameObject btnresume;
	public GameObject btnexit;
	public GameObject btnpause;
	public GameObject btnrestart;
	public GameObject buttonrace;
	
	/// <summary>
	/// Score and pickup labels are rewritten every frame in Update: the score from the "newscore"
	/// pref, the count from total_kill.
	/// </summary>
	public GUIText scoreTxt;
	public GUIText coinstext;
	public int score;
	
	float aaa;
	
	public AudioClip clicked;
	public AudioClip Blast;
	public AudioClip Boat_Hit_Sound;
	AudioSource asr;
	
	public GameObject targetPosition;
	SpriteRenderer spriterander;
	SpriteRenderer spriterander_level;
	public Sprite raceSpritePressed;
	public Sprite raceSpriteUnpressed;
	
	public Sprite L1;
	public Sprite L2;
	public Sprite L3;
	public Sprite L4;
	public Sprite L5;
	public Sprite L6;
	public Sprite L7;
	public Sprite L8;
	public Sprite L9;
	public Sprite L10;
	
	/// <summary>
	/// Pickups still needed. Each coin trigger lowers it by one, and the level completes only when
	/// it lands exactly on zero.
	/// </summary>
	public int total_kill;
	int count;
	
	public float cboat_Start;
	public float cboat_End;
	
	private float range = 10.0f;
	public float hstart;
	public float hend;
	float boat_speed = 0;
	
	bool flag = true;
	
	/// <summary>
	/// The spawners repeat every hend and cboat_End seconds after initial delays of hstart and
	/// cboat_Start. "speedpref" is seeded with speed (1.5 by default) and serves as the live
	/// forward speed for the whole run.
	/// </summary>
	void Start(){

		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		asr = gameObject.AddComponent<AudioSource>();
		asr.rolloffMode=AudioRolloffMode.Linear;
		InvokeRepeating("dd",hstart,hend);
		InvokeRepeating("cboatinten",cboat_Start,cboat_End);
		btnexit.SetActive(false);
		btnmenu.SetActive(false);
		btnresume.SetActive(false);
		btnrestart.SetActive(false);
		PlayerPrefs.SetFloat("speedpref",speed);
		carpos = car.transform.position.y;
		PlayerPrefs.SetInt("newscore",0);
		PlayerPrefs.SetInt("coins",total_kill);
		PlayerPrefs.SetInt("totalkill",total_kill);
		
		spriterander  = buttonrace.GetComponent<SpriteRenderer>();
		spriterander_level  = level_name.GetComponent<SpriteRenderer>();
		
		// Scheduled one second in, this removes the level banner whose sprite is chosen below from
		// the "Level" pref.
		InvokeRepeating("destroy_level",1f,0f);
		
		if(PlayerPrefs.GetInt("Level")==1){
			spriterander_level.sprite=L1;
		}
		if(PlayerPrefs.GetInt("Level")==2){
			spriterander_level.sprite=L2;
		}
		if(PlayerPrefs.GetInt("Level")==3){
			spriterander_level.sprite=L3;
		}
		if(PlayerPrefs.GetInt("Level")==4){
			spriterander_level.sprite=L4;
		}
		if(PlayerPrefs.GetInt("Level")==5){
			spriterander_level.sprite=L5;
		}
		if(PlayerPrefs.GetInt("Level")==6){
			spriterander_level.sprite=L6;
		}
		if(PlayerPrefs.GetInt("Level")==7){
			spriterander_level.sprite=L7;
		}
		if(PlayerPrefs.GetInt("Level")==8){
			spriterander_level.sprite=L8;
		}
		if(PlayerPrefs.GetInt("Level")==9){
			spriterander_level.sprite=L9;
		}
		if(PlayerPrefs.GetInt("Level")==10){
			spriterander_level.sprite=L10;
		}
	
	}
	
	void Update(){
		if(Input.GetKeyDown(KeyCode.Escape)){
		}
		scoreTxt.text = "$" + PlayerPrefs.GetInt("newscore");
		coinstext.text = "collect: "+total_kill;	
		
		// Forward motion scales by Time.deltaTime, so it halts while timeScale is 0 during pause,
		// even though Update keeps running and the menu stays clickable.
		car.transform.Translate(Vector2.up  * PlayerPrefs.GetFloat("speedpref")  * Time.deltaTime);
		// Y is captured before the tilt move so the clamps below can rebuild the position without
		// losing forward progress.
		carpos =car.transform.position.y;
		car.transform.Translate(Input.acceleration.x * 15 * Time.deltaTime,0,0);
		
		if(car.transform.position.x >= 1.6f){
			car.transform.position = new Vector2(1.6f,carpos);
		}
		if(car.transform.position.x <= -1.6f){
			car.transform.position = new Vector2(-1.6f,carpos);
		}
		
		// Physics.Raycast is the 3D query, so the buttons need 3D colliders. Both the press and
		// release branches run only when the ray hits something.
		if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
		{
			if(Input.GetMouseButtonDown(0)){
				pressed = true;
				audio.PlayOneShot(clicked);
				if (hit.collider.gameObject == btnpause){
					Debug.Log("Pause clicked");
					print("pausee");
					Time.timeScale = 0;
					btnresume.SetActive(true);
					btnmenu.SetActive(true);
					btnexit.SetActive(true);
					btnrestart.SetActive(true);
				}
				if (hit.collider.gameObject == btnmenu){
					Application.LoadLevel("menu");
					Time.timeScale = 1;
					Debug.Log("Menu Clicked");
				}
				if (hit.collider.gameObject == btnresume){	
					Debug.Log("Resume Clicked");
					Time.timeScale = 1;
					
					btnexit.SetActive(false);
					btnmenu.SetActive(false);
					btnresume.SetActive(false);
					btnrestart.SetActive(false);
				}
				if (hit.collider.gameObject == btnexit){	
					Time.timeScale = 1;
					Debug.Log("Exit Clicked");
					Application.LoadLevel("menu");
				}
				if (hit.collider.gameObject == btnrestart){	
					Time.timeScale = 1;
					Debug.Log("Exit Clicked");
					Application.LoadLevel(Application.loadedLevel);
				}
				
				if (hit.collider.gameObject == buttonrace){
					spriterander.sprite=raceSpritePressed;
					// With speed 1.5 the first press raises "speedpref" to 6.5. A second press
					// while flag is false subtracts 10 instead, giving -3.5.
					if(flag && speed <=9.0f){
						PlayerPrefs.SetFloat("speedpref",PlayerPrefs.GetFloat("speedpref")+5);
						car.transform.Translate(Vector2.up  * PlayerPrefs.GetFloat("speedpref")  * Time.deltaTime);
						flag = false;
						PlayerPrefs.SetFloat("carpospref",carpos = car.transform.position.y);
					}else{
						PlayerPrefs.SetFloat("speedpref",PlayerPrefs.GetFloat("speedpref")-10);
						car.transform.Translate(Vector2.up  * PlayerPrefs.GetFloat("speedpref")  * Time.deltaTime);
						flag = true;
					}
					
				}
			}
			
			// Releasing always restores the base speed and snaps the player's y to
			// targetPosition's y.
			if(Input.GetMouseButtonUp(0)){
				spriterander.sprite=raceSpriteUnpressed;
				PlayerPrefs.SetFloat("speedpref",speed);
				car.transform.Translate(Vector2.up  * PlayerPrefs.GetFloat("speedpref")  * Time.deltaTime);
				flag = true;
				car.transform.position = new Vector2(car.transform.position.x,targetPosition.transform.position.y);
			}
		}
		
		// These arrow keys move this component's own object, not car, at the base speed.
		if(Input.GetKey(KeyCode.LeftArrow)){
			transform.position += Vector3.left * speed * Time.deltaTime;
		}
		if(Input.GetKey(KeyCode.RightArrow)){
			transform.position += Vector3.right * speed * Time.deltaTime;
		}
		if(Input.GetKey(KeyCode.UpArrow)){
			transform.position += Vector3.up * speed * Time.deltaTime;
		}
		if(Input.GetKey(KeyCode.DownArrow)){
			transform.position += Vector3.down * speed * Time.deltaTime;
		}
		
		
		
		// Tiles are laid 21.6 apart while the trigger point advances by only 15. So the nth tile
		// (from 0) appears at y=21.6n when carpos reaches 15n, for example 43.2 at carpos 30,
		// keeping each tile 6.6n ahead.
		if(carpos == trgtpos || carpos>=trgtpos){
			Instantiate(road, new Vector2(0,creatpos), Quaternion.identity );
			trgtpos += 15;
			creatpos+=21.6f;
		}
	}
	
	/// <summary>
	/// Runs on the hstart/hend timer. It places an enemy boat 20–30 units ahead, a stone 40–60
	/// ahead, and wood 80 ahead sharing the stone's x, all within x -1.8 to 1.6.
	/// </summary>
	void dd(){
		float enemyx = Random.Range (-1.8f, 1.6f);
		float enemydist = Random.Range (20f, 30f);
		
		float stonex = Random.Range(-1.8f,1.6f);
		float stonedist = Random.Range(40f,60f);
		
		Instantiate(enemyBoat,new Vector3(enemyx,car.transform.position.y+enemydist,0),Quaternion.identity);
		Instantiate(stone,new Vector3(stonex,car.transform.position.y+stonedist,0),Quaternion.identity);
		Instantiate(wood,new Vector3(stonex,car.transform.position.y+80,0),Quaternion.identity);
		print(score);
	}
	
	/// <summary>
	/// Coin and star share one random x. The coin lands 10–20 ahead and the star 20–25 ahead, so
	/// the star is usually the farther of the two.
	/// </summary>
	void cboatinten()
	{
		float coindist = Random.Range(10f,20f);
		float stardist = Random.Range(20f,25f);
		
		float coinx = Random.Range(-1.8f,1.6f);
		
		Instantiate(coin,new Vector3(coinx,car.transform.position.y+coindist,0),Quaternion.identity);
		Instantiate(star,new Vector3(coinx,car.transform.position.y+stardist,0),Quaternion.identity);
	}
	
	void destroy_level(){
		Destroy(level_name);
	}
	
	void OnTriggerEnter2D(Collider2D other)
	{
		if(other.gameObject.tag=="coins"){
			print("Detect");
			// The 0.1 second delay lets the sound play before the coin is removed. The score grows
			// by Random.Range(50,100), which is 50 to 99 for ints.
			Destroy(other.gameObject,0.1f);
			 count = count + 1;
			total_kill = total_kill -1;
			audio.PlayOneShot(Boat_Hit_Sound);
			
			score += Random.Range(50,100);
			PlayerPrefs.SetInt("newscore",score);
			PlayerPrefs.SetInt("coins",total_kill);
			
			if(total_kill ==0){
				// Both outcomes hand the result to the "Game Over" scene through the "GameOver"
				// string pref, "LevelComplete" here and "Crash" below.
				Application.LoadLevel("Game Over");
				PlayerPrefs.SetString("GameOver","LevelComplete");
			}
			
		}
	}
	
	void OnCollisionEnter2D(Collision2D col) {
         if (col.gameObject.tag=="eanimy"){
			Debug.Log ("Helow");
			audio.Stop();
			audio.PlayOneShot(Blast);
			PlayerPrefs.SetString("GameOver","Crash");
			Application.LoadLevel("Game Over");
		}
   }
   
   void Spawn() {
     	// Scaling by range (10) yields a point up to 10 units from the origin, and z is then fixed
     	// at -1.
     	Vector3 pos = Random.insideUnitSphere * range;
     	pos.z = -1;

   }
}
