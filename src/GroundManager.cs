using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Spawns platform pieces ahead of the player, fills them with obstacles, coins, tatum and
/// jetpacks, and removes pieces left behind.
/// </summary>
public class GroundManager : MonoBehaviour {

  public static GroundManager Instance { set; get; }
  /// <summary>
  /// New pieces are spawned while the end of the track is less than this far ahead of the player.
  /// </summary>
  private const float DISTANCE_BEFORE_SPAWN = 200.0f;
  private bool isMoving;
  private bool firstPlateform = true;
  private float zPos = 0.0f;
  public float zSkyPos = 0.0f;
  public float lastzSkyPos = 0.0f;

  //la taille de la route est de 20 soit 4 case de 5. Regarder pour changer ca mais fonctionne bien la.
  /// <summary>
  /// Holds the candidate lanes z offsets; one is removed per obstacle, so three obstacles on a
  /// piece get different offsets.
  /// </summary>
  private List<float> zPosObstacle = new List<float>(){0.0f, 8.0f, -8.0f}; //obaccuser destroy la piece 0

  public List<Piece> pieces = new List<Piece>();
  public Piece skyPiece;

  //Jetpack
  public GameObject jetpackPrefab;

  //sky obstacle
  public GameObject bigObstaclePrefab;

  //sky coins
  public GameObject skyCoinsPrefab;

  public float speed;

  //tatum
  public GameObject tatumPrefab;

  //coins
  public List<GameObject> coinContainerPrefab = new List<GameObject>();

  private bool spawnTatum;
  private float spawnTatumTime;
  private float tatumTimeToSpawn = 20;
  private float spawnCoinsTime;
  private bool spawnCoins;
  private float coinsTimeToSpawn;

  private PlayerController player;

  private int clearAfterFlying;
  private bool jetPackSpawned;
  private int playerFlyDuration = 10;
  private int flyBigObstacles;
  private int tutorial;

  public List<Obstacle> obstacles = new List<Obstacle>();

  private int gamePhase;

  void Awake(){
    Instance = this;
    player = FindObjectOfType<PlayerController>();

    //always 9 plateform
    tutorial = SaveManager.Instance.state.tutorial;
   }

  void Start () {
    if(tutorial < 6){
      // Nine tutorial pieces: the first is left empty and the next six each get one tutorial
      // step's obstacles.
      for(int i = 0; i < 9; i++){
        GenerateTutoPiece();
      }
    } else {
      for(int i = 0; i < 5; i++){
        GeneratePiece();
      }
    }
  }

  void Update () {
    if(!isMoving)
      return;    

    if(Time.time - spawnTatumTime >= tatumTimeToSpawn && !spawnTatum){
      spawnTatum = true;
      spawnTatumTime = Time.time;
    }

    // The delay to the next coins is drawn once per spawn, 3 to 10 seconds.
    if(Time.time - spawnCoinsTime >= coinsTimeToSpawn && !spawnCoins){
      spawnCoins = true;
      spawnCoinsTime = Time.time;
      coinsTimeToSpawn = Random.Range(3.0f,10.0f);
    }
    
    // zPos is the far end of the generated track.
    float distance = zPos - FindObjectOfType<PlayerController>().transform.position.z;
    if( distance < DISTANCE_BEFORE_SPAWN){
      //Generate piece
      GeneratePiece();
    }    
  }

  private void GenerateTutoPiece(){
    //Randomly choose a route
    int randomIndex = Random.Range(0, pieces.Count);
    Piece piece = pieces[randomIndex];  
    GameObject go = Instantiate(piece.gameObject);
    go.transform.SetParent(transform);
    go.transform.localPosition = Vector3.forward * zPos;
    zPos += piece.length;

    // The first piece is kept free of obstacles so the player does not start on one.
    if(firstPlateform){
      firstPlateform = false;
    } else {
      //La premiere piece ne doit pas avoir d'obstacle (auxquel cas elle a un delai pour poser le boolean true false)
		  if(tutorial < 6){
        GenerateTutoObstacle(go.transform);
        tutorial++;
      }
      
    }
  }

  /// <summary>
  /// Places a fixed layout for each tutorial step; the indices into obstacles rely on the order set
  /// in the inspector.
  /// </summary>
  private void GenerateTutoObstacle(Transform parent){
		switch(tutorial){
      	case 0:
	        GameObject obstacleGo = Instantiate(obstacles[0].gameObject);
	        obstacleGo.transform.SetParent(parent);
	        obstacleGo.transform.localPosition = Vector3.zero;
	      
	        GameObject coinGo = Instantiate(obstacles[1].gameObject);
	        coinGo.transform.SetParent(parent);
	        coinGo.transform.localPosition = new Vector3(-4, 0, 0);
      	break;
      	case 1:
      		obstacleGo = Instantiate(obstacles[0].gameObject);
	        obstacleGo.transform.SetParent(parent);
	        obstacleGo.transform.localPosition = new Vector3(4, 0, -3);
      	break;      
      	case 2:
      		obstacleGo = Instantiate(obstacles[0].gameObject);
	        obstacleGo.transform.SetParent(parent);
	        obstacleGo.transform.localPosition = new Vector3(0, 0, -3);
	      
	        coinGo = Instantiate(obstacles[1].gameObject);
	        coinGo.transform.SetParent(parent);
	        coinGo.transform.localPosition = new Vector3(4, 0, -3);
      	break;
      	case 3:
	        obstacleGo = Instantiate(obstacles[0].gameObject);
	        obstacleGo.transform.SetParent(parent);
	        obstacleGo.transform.localPosition = new Vector3(-4, 0, -3);	      
      	break;
      	case 4:
	        GameObject boardGo = Instantiate(obstacles[3].gameObject);
	        boardGo.transform.SetParent(parent);
	        boardGo.transform.localPosition = new Vector3(0, 0, -6);
	      
	        GameObject board2Go = Instantiate(obstacles[3].gameObject);
	        board2Go.transform.SetParent(parent);
	        board2Go.transform.localPosition = new Vector3(4, 0, -6);
	      
	        GameObject board3Go = Instantiate(obstacles[3].gameObject);
	        board3Go.transform.SetParent(parent);
	        board3Go.transform.localPosition = new Vector3(-4, 0, -6);
      	break;
      	case 5:
	        GameObject barrierGo = Instantiate(obstacles[4].gameObject);
	        barrierGo.transform.SetParent(parent);
	        barrierGo.transform.localPosition = new Vector3(0, 0, -6);
	      
	        GameObject barrierGo2 = Instantiate(obstacles[4].gameObject);
	        barrierGo2.transform.SetParent(parent);
	        barrierGo2.transform.localPosition = new Vector3(4, 0, -6);
	      
	        GameObject barrierGo3 = Instantiate(obstacles[4].gameObject);
	        barrierGo3.transform.SetParent(parent);
	        barrierGo3.transform.localPosition = new Vector3(-4, 0, -6);
      	break;
      }
  }
  	
  private void GeneratePiece(){
    //Randomly choose a route
    int randomIndex = Random.Range(0, pieces.Count);
    Piece piece = pieces[randomIndex];  
    GameObject go = Instantiate(piece.gameObject);
    go.transform.SetParent(transform);
    go.transform.localPosition = Vector3.forward * zPos;
    zPos += piece.length;

    //Re fill the list when necessary
    zPosObstacle.Add(0.0f);
    zPosObstacle.Add(8.0f);
    zPosObstacle.Add(-8.0f);

    if(firstPlateform){
      firstPlateform = false;
    }else{
      //After flying he shouldnt have any obstacles during 3 plateforms
      if(zPos > lastzSkyPos && lastzSkyPos != 0 && clearAfterFlying < 3){
        clearAfterFlying++;
        return;
      }
      
      //Generate obstacle
      GenerateObstacles(go.transform);
    }
  }


  private void GenerateObstacles(Transform parent){
    // While the jetpack phase is on, the next flight-length number of pieces get only tall
    // obstacles and sky coins.
    if(gamePhase == 1 && jetPackSpawned && flyBigObstacles < playerFlyDuration){
        // The first of these pieces stays clear so the player can take off.
        if(flyBigObstacles != 0){ //first piece must be clear
          //Place a big 30 meters high obstacle
          GameObject skyGo = Instantiate(bigObstaclePrefab.gameObject);
          skyGo.transform.SetParent(parent);
          skyGo.transform.localPosition = new Vector3(0, 2.3f, 0);
          
          //Place 3 coins above this obstacle
          int[] xRange = {0, 4, -4};
          GameObject skyCoin = Instantiate(skyCoinsPrefab.gameObject);
          skyCoin.transform.SetParent(parent);
          skyCoin.transform.localPosition = new Vector3(xRange[Random.Range(0,3)],8.5f,0);
        }
        flyBigObstacles++;
      return;     
    } else if(flyBigObstacles == playerFlyDuration){
      flyBigObstacles = 0;
      jetPackSpawned = false;
      gamePhase = 0;
    }

    int randomIndex;
    float x;
    int minIndex = 0;

    // Chooses which of the three lanes may get a tatum.
    int tatumLane = Random.Range(0,3);
    List<int> TmpRandomIndex = new List<int>();
    GameObject tatumGameObject = null;
    


    for(int i = 0; i < 3 ; i++){
      // The range shrinks with i because each pass removes one entry from zPosObstacle.
      int randomZIndex = Random.Range(0, 5 - i);

      // If the first two lanes used obstacle index 0 or 1, the third lane picks from index 2 up so
      // the row can be passed.
      if(i==2){
        if(TmpRandomIndex[0] == 0 || TmpRandomIndex[0] == 1){
          if(TmpRandomIndex[1] == 0 || TmpRandomIndex[1] == 1){
            //On est mort, le dernier obstacle doit forcément permettre la collecte du jetpack            
            minIndex = 2; //What should we select
          }
        }
      }

      randomIndex = Random.Range(minIndex,obstacles.Count);   
      TmpRandomIndex.Add(randomIndex);
      GameObject go = Instantiate(obstacles[randomIndex].gameObject);
      go.transform.SetParent(parent);

      if(i == 0){
        x = 0;
      } else if(i == 1){
          x = 4;
      } else{
          x = -4;
      }

      if(!player.IsFlying()){
        // In the jetpack phase the jetpack is put on the first jumpable or empty obstacle of the
        // row.
        if(gamePhase == 1 && !jetPackSpawned){        
          //At the phase right we always spawn a jetpack
          
          if(go.tag == "JumpableObstacle"){
            //Add a jetpack
            GameObject jetpackObstGameObject = Instantiate(jetpackPrefab.gameObject);
            jetpackObstGameObject.transform.SetParent(go.transform);
            jetpackObstGameObject.transform.position = new Vector3(0,2, 0); 

            jetPackSpawned = true;
          }else if(go.tag == "EmptyObstacle"){
            GameObject jetpackEmptyGameObject = Instantiate(jetpackPrefab.gameObject);
            jetpackEmptyGameObject.transform.SetParent(go.transform);
            jetpackEmptyGameObject.transform.position = Vector3.zero; 

            jetPackSpawned = true;
          }

          // Tagged so PrepareContinueGame can move the jetpack in front of the player on continue.
          parent.tag = "JetPackPlateform";
        } else{

          if(spawnTatum && tatumLane == i){
            if(go.tag == "JumpableObstacle"){
              //Add a tatum
              tatumGameObject = Instantiate(tatumPrefab.gameObject);
              tatumGameObject.transform.SetParent(go.transform);
              tatumGameObject.transform.position = new Vector3(0,1.2f, 0);
              spawnTatum = false;
              tatumTimeToSpawn += 20;
            }else if(go.tag == "EmptyObstacle"){
              tatumGameObject = Instantiate(tatumPrefab.gameObject);
              tatumGameObject.transform.SetParent(go.transform);
              tatumGameObject.transform.position = Vector3.up;
              spawnTatum = false;
              tatumTimeToSpawn += 20;
            }
          }        
          
          //Add coins
          if(spawnCoins && go.tag == "EmptyObstacle" && tatumGameObject == null){
            GameObject coinGo = Instantiate(coinContainerPrefab[Random.Range(0,3)].gameObject);
            coinGo.transform.SetParent(go.transform);
            coinGo.transform.position = Vector3.zero; 
            spawnCoins = false;
          }
          if(spawnCoins && go.tag == "JumpableObstacle" && tatumGameObject == null){
            GameObject coinGo = Instantiate(coinContainerPrefab[2].gameObject);
            coinGo.transform.SetParent(go.transform);
            coinGo.transform.position = Vector3.zero; 
            spawnCoins = false;
          }
        }
      }      

      go.transform.localPosition = new Vector3(x,0, zPosObstacle[randomZIndex]);
      zPosObstacle.RemoveAt(randomZIndex); 
    }
  }

  private void DestroyPlateforms(){
    foreach(Transform child in transform){
      // A piece is destroyed 40 units after its start falls behind the player.
      if(child.localPosition.z + 40 < FindObjectOfType<PlayerController>().transform.position.z){
        Destroy(child.gameObject);
      }
    }
  }

  //Jetpack
  public void GenerateSky(){
    lastzSkyPos = 0.0f;
    clearAfterFlying = 0;

    // Adds the sky piece length once per flight piece, e.g. 10 pieces of length 20 give 200.
    for (int i = 0; i < playerFlyDuration; i++) { //Generate the sky lenght used later to destroy normal piece
      zSkyPos += skyPiece.length;
    }    
    lastzSkyPos = zSkyPos;
  }

  public void ResetFlyState(){
    lastzSkyPos = 0.0f;
    clearAfterFlying = 0;
    zSkyPos = 0;
  }

  public void InitGame(){
    isMoving = true;
    gamePhase = 0;
    spawnTatumTime = Time.time;
    spawnCoinsTime = Time.time;
    coinsTimeToSpawn = Random.Range(3.0f,10.0f);

    // Starts clearing behind pieces after 10 seconds, then every 5 seconds.
    InvokeRepeating("DestroyPlateforms", 10, 5);
  }

  public void PauseGame(){
    isMoving = false;
    // Stops cleanup during pauses; ResumeGame starts it again.
    CancelInvoke("DestroyPlateforms");
  }

  public void ResumeGame(){
    isMoving = true;
    InvokeRepeating("DestroyPlateforms", 5, 5);
  }

  public void ExecutePhase(int phase){
    gamePhase = phase;
  }

  /// <summary>
  /// Clears the way for a continue: removes hard obstacles, hides jumpable meshes, and puts any
  /// jetpack 6 units ahead of the player.
  /// </summary>
  public void PrepareContinueGame(){
    int i = 0;

    foreach(Transform go in transform){
      //when is coming we have to destroy and while comming we have to prepare for jetpacking
      if(go.position.z <= player.transform.position.z){
        foreach(Transform child in go){          
          if(child.gameObject.tag == "Obstacle"){
            Destroy(child.gameObject);
          } else if(child.gameObject.tag == "JumpableObstacle"){            
            if(child.Find("Mesh") != null)
              child.Find("Mesh").gameObject.SetActive(false);

            if(go.tag == "JetPackPlateform"){
              //Change viel du jetpack = remettre la fusée sur le plateau et permettre d'en avoir en live
              Vector3 pos = new Vector3(player.transform.position.x, -2.0f, player.transform.position.z + 6);
              //bien mettre en z +6 pour qu'il soit devant dans le cas ou vous etiez a gauche ou droite
              child.position = pos;
            }
          } else if(child.gameObject.tag == "EmptyObstacle" && go.tag == "JetPackPlateform"){
            Vector3 pos = new Vector3(player.transform.position.x, 0, player.transform.position.z + 6);
            child.position = pos;
          }    
        }
      } else {  //Incoming (Player should jump)
        foreach(Transform child in go){          
          if(child.gameObject.tag == "Obstacle"){
            Destroy(child.gameObject);
          } else if(child.gameObject.tag == "JumpableObstacle"){
            if(child.Find("Mesh") != null)
              child.Find("Mesh").gameObject.SetActive(false);

            if(go.tag == "JetPackPlateform"){
              //Change viel du jetpack = remettre la fusée sur le plateau et permettre d'en avoir en live
              Vector3 pos = new Vector3(player.transform.position.x, -2.0f, player.transform.position.z + 6);
              //bien mettre en z +6 pour qu'il soit devant dans le cas ou vous etiez a gauche ou droite
              child.position = pos;
            }
          } else if(child.gameObject.tag == "EmptyObstacle" && go.tag == "JetPackPlateform"){
            Vector3 pos = new Vector3(player.transform.position.x, 0, player.transform.position.z + 6);
            child.position = pos;
          }    
        }

        i++;
        // Only the first two pieces ahead of the player are cleared.
        if(i > 1){
          break;
        }
      }  
    }
  }

}
