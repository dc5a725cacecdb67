/*
 * Spawns obstacles ahead of the player on a looping track whose point indices wrap at 165, while
 * the game state is game. Update periodically picks a new sequence number, alternating between a
 * random-angle group (16–18) and a patterned group (1–15). From that number it derives an obstacle
 * type, a skip rate and a freshly cloned light material shared through Globals. Each frame it
 * looks a fixed number of points ahead and, if that point is new and empty, places an obstacle
 * whose Z angle comes from GetObstacleSequenceValue. StartLevel resets the timer and runs a
 * coroutine that lays an initial row just ahead.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class LevelGenerator : MonoBehaviour
{
	/// <summary>
	/// Last look-ahead point Update handled; it stops the same point being counted again on
	/// following frames while the player's nearest point has not changed.
	/// </summary>
	public int checkedPoint;
	
	private int sequence = 0;
	private int sequenceSkip; // 0-2 create all, create half, create rare
	private int skipCounter = 0; // current skips
	private int startSequenseTimer = 0; // время создания полоски препятствий
	
	private int sequenceTimer = 0; // таймер для элементов появляющихся с задержкой

	private GameObject obstacle;
	private int obstacleType;
	private Material obstacleMaterial;

	private float rotateSpeed;

	/// <summary>
	/// Look-ahead distance in track points, set to 30 in Start; Update and CreateStartSequence both
	/// offset from the player's nearest point by it.
	/// </summary>
	private int interval;

	public virtual void  Start (){
		interval = 30;
	}
	
	public virtual void  Update (){
		if (Globals.gameState == State.game)
		{
			// Задаем таймер для последовательностей с задержкой
			if (Time.time > sequenceTimer)
			{
				// The next switch comes 10 to 30 seconds later; the sum is truncated to whole
				// seconds, so it can fire up to a second early.
				float time = Random.Range(10f, 30f);
				sequenceTimer = (int)(Time.time + time);

				// After a random-angle sequence (16–18) the next one is patterned (1–15), and the
				// reverse; sequence starts at 0, or is set to 1 by StartLevel, so the first pick
				// comes from 16–18.
				if (sequence > 15)
					sequence = Random.Range(1,16);	// Случайный выбор последовательностей
				else
					sequence = Random.Range(16,19);
				
				// Placement waits until more than one second after this truncated start time.
				startSequenseTimer = (int)Time.time;
				
				sequenceSkip = 0;
				
				// Random-angle sequences place on every free point, using type 1 (cube material)
				// or 8 (triangle material).
				if (sequence > 15)
				{
					// ротации
					sequenceSkip = 0;
					
					int[] blocks = new int[2];
					blocks[0] = 1;
					blocks[1] = 8;
					
					obstacleType = blocks[Random.Range(0,2)];
				}
				
				// Sequences 13–15 place on every third point; the index is drawn from 0–8, so only
				// the nine filled entries are picked.
				if (sequence > 12 && sequence < 16)
				{
					sequenceSkip = 2;
					
					int[] blocks = new int[11];
					blocks[0] = 2;
					blocks[1] = 3;
					blocks[2] = 4;
					blocks[3] = 5;
					blocks[4] = 6;
					blocks[5] = 7;
					blocks[6] = 9;
					blocks[7] = 10;
					blocks[8] = 11;
					
					int range = Random.Range(0,9);
					
					obstacleType = blocks[range];
				}
				
				
				// Sequences 1–6 place on every second point and 7–12 on every point; sequences 3
				// and 6 pick only type 2 or 5.
				if (sequence < 13)
				{
					sequenceSkip = 1;
					
					if (sequence>6)
						sequenceSkip = 0;
					
					int[] blocks = new int[4];
					blocks[0] = 2;
					blocks[1] = 5;
					blocks[2] = 7;
					blocks[3] = 9;
					
					
					if ((sequence != 3) && (sequence != 6))
						obstacleType = blocks[Random.Range(0,4)];
					else
						obstacleType = blocks[Random.Range(0,2)];
				}
				
				// задержка
				if (sequence == 2 || sequence == 5  || sequence == 8 || sequence == 11)
					sequenceTimer = (int)(Time.time + 10);
				
				Globals.data.lightMaterials.oldSequenceMaterial = Globals.data.lightMaterials.sequenceMaterial;
				
				// Types below 8 get a copy of the cube material and types above 7 a copy of the
				// triangle one, each with one of the first five textures of its set; Instantiate
				// makes a new Material, so setting the texture leaves the source asset unchanged.
				if (obstacleType < 8)
				{
					// квадраты
					Globals.data.lightMaterials.sequenceMaterial = UnityEngine.Object.Instantiate (Globals.data.obstacleMaterials.cube);
					Globals.data.lightMaterials.sequenceMaterial.SetTexture("_LightTex", Globals.data.obstacleTextures.cube[UnityEngine.Random.Range(0,5)]);
				}
				
				if (obstacleType > 7)
				{
					// треугольники
					Globals.data.lightMaterials.sequenceMaterial = UnityEngine.Object.Instantiate (Globals.data.obstacleMaterials.triangle);
					Globals.data.lightMaterials.sequenceMaterial.SetTexture("_LightTex", Globals.data.obstacleTextures.triangle[UnityEngine.Random.Range(0,5)]);
				}
				
				obstacleMaterial = Globals.data.lightMaterials.sequenceMaterial;
				
				rotateSpeed = 0;
				
				Debug.Log (sequence);
			}
			
			
			
			// Wrapped once at 165; for example, nearest point 150 plus 30 gives 180, which becomes
			// 15.
			int point = Globals.track.nearestPointNumber + interval;
			
			if (point >= 165)
				point -= 165;
			
			
			// A point qualifies only if it was not the last one handled, has no child objects yet,
			// and more than one second has passed since the sequence started.
			if (checkedPoint != point)	// Проверка на дублирование
			if (Globals.track.points[point].childCount == 0)
			if (Time.time > startSequenseTimer + 1) // задержка создания последовательности
			{
				// The counter runs over qualifying points, so sequenceSkip 0, 1 or 2 places on
				// every, every second or every third point; with 2 it goes 1, 2, 3 and only the
				// third places.
				skipCounter++;
				if (skipCounter>sequenceSkip)
				{
					// создаем элемент игрового поля
					float angle = GetObstacleSequenceValue(sequence);
					CreateObstacle(point, obstacleType, obstacleMaterial, rotateSpeed, angle, 10.4f);
					
					skipCounter = 0;
				}
				
				// Set whether or not an obstacle was placed, so a skipped point is not counted
				// again.
				checkedPoint = point;
			}
		}
	}

	/// <summary>
	/// Places one prefab as a child of the track point with the given Z angle, material and
	/// rotation speed, when type is not 0 and a draw in [0,1] is below chance; Update passes 10.4,
	/// above any draw, and CreateStartSequence passes 1.
	/// </summary>
	public virtual void  CreateObstacle ( int point ,   int type ,   Material mat ,   float rotSpeed ,   float angle ,   float chance  ){
		
		if (Random.Range(0f, 1f) < chance)
		if (type != 0)
		{
			Transform pointObj = Globals.track.points[point];
			// Default prefab is type01; a nested chain of coin flips may replace it with another
			// prefab.
			GameObject obj = Globals.data.obstacles.type01;
			
			// рандомизируем выбор блоков, чтоб они подвертались редко
			if (Random.Range(0.0f, 10.0f) < 5)
			{
				obj = Globals.data.obstacles.type08;
				if (Random.Range(0.0f, 10.0f) < 5)
					obj = Globals.data.obstacles.type10;
				if (Random.Range(0.0f, 10.0f) < 5)
				{
					obj = Globals.data.obstacles.type06;
					if (Random.Range(0.0f, 10.0f) < 6)
					{
						obj = Globals.data.obstacles.type02;
					if (Random.Range(0.0f, 10.0f) < 5)
					{
						obj = Globals.data.obstacles.type03;
					if (Random.Range(0.0f, 10.0f) < 5)
					{
						obj = Globals.data.obstacles.type04;
					if (Random.Range(0.0f, 10.0f) < 5)
					{
						obj = Globals.data.obstacles.type05;
					if (Random.Range(0.0f, 10.0f) < 5)
						obj = Globals.data.obstacles.type07;
					}
					}
					}
					}
				}
			}
			
		
			// For types 1–11 this overrides the random pick, so that pick stands only for other
			// nonzero types.
			switch (type)
			{
			case 1:
				obj = Globals.data.obstacles.type01; break;
			case 2:
				obj = Globals.data.obstacles.type02; break;
			case 3:
				obj = Globals.data.obstacles.type03; break;
			case 4:
				obj = Globals.data.obstacles.type04; break;
			case 5:
				obj = Globals.data.obstacles.type05; break;
			case 6:
				obj = Globals.data.obstacles.type06; break;
			case 7:
				obj = Globals.data.obstacles.type07; break;
			case 8:
				obj = Globals.data.obstacles.type08; break;
			case 9:
				obj = Globals.data.obstacles.type09; break;
			case 10:
				obj = Globals.data.obstacles.type10; break;
			case 11:
				obj = Globals.data.obstacles.type11; break;
			default:
				break;
			}
			
			// создаем объект
			GameObject go = (GameObject)GameObject.Instantiate(obj, Vector3.zero, Quaternion.identity);
			// привязываем его к точке обекта трека
			go.transform.parent = pointObj;
			// Reset after parenting so the obstacle sits on the point; its Z angle is relative to
			// the point's own rotation.
			go.transform.localPosition = Vector3.zero;
			go.transform.localEulerAngles = new Vector3(0,0,angle);
			
			// The prefab must carry an Obstacle component; num records which track point the
			// obstacle belongs to.
			Obstacle obstacle = (Obstacle) go.GetComponent(typeof(Obstacle));
			//задаем обекту трека номер (необязательно угол по Z так как поворот точки имеет свой угол и соответствующий ему результат)
			obstacle.num = point;
			obstacle.material = mat;
			obstacle.rotateSpeed = rotSpeed;
		}
	}
	
	/// <summary>
	/// Adds a cloud effect at a track point, scaled to 100 on X and Z and a random 50–100 on Y.
	/// </summary>
	public virtual void CreateCloud (int point)	// добавляем спецэффекты
	{
		Transform pointObj = Globals.track.points[point];
		GameObject obj = Globals.data.other.cloud;
		
		GameObject go = (GameObject)GameObject.Instantiate(obj, Vector3.zero, Quaternion.identity);
		// привязываем его к точке обекта трека
		go.transform.parent = pointObj;
		go.transform.localPosition = Vector3.zero;
		
		Vector3 scale = go.transform.localScale;
		scale.x = scale.z = 100;
		go.transform.localScale = scale;
		scale = go.transform.localScale;
		scale.y = Random.Range(50f, 100f);
		go.transform.localScale = scale;
	}
	
	/// <summary>
	/// Lays the initial row starting 28 points ahead and stepping back 2 points each time; (28 − 5)
	/// / 2 is integer division giving 11 obstacles, at offsets 28, 26, …, 8.
	/// </summary>
	public virtual IEnumerator CreateStartSequence (){
		int startPoint = Globals.track.nearestPointNumber + 5;
		int currentPoint = Globals.track.nearestPointNumber + interval - 2;
		int endPoint = Globals.track.nearestPointNumber + interval - 2;
		
		float timer = Time.time;
		float delay = 0.05f;
		
		int space = 2;	// пробелы между последовательностью
		int iter = (int)Mathf.Floor((endPoint - startPoint) / space);
		
		while (iter > 0)
		{
			// At most one placement every 0.05 seconds, checked each frame, so the row takes at
			// least about 0.55 seconds.
			if (Time.time > timer + delay)
			{
				// Wraps in both directions because stepping back can go below 0.
				if (currentPoint >=  165)
					currentPoint -= 165;
				if (currentPoint < 0)
					currentPoint += 165;
				
				// The material and obstacleType are read at each placement, so the row uses
				// whatever Update chose most recently.
				Material mat = Globals.data.lightMaterials.sequenceMaterial;
				
				float angle = Sys.StepAngle(Random.Range(0f, 360f), 25);
				
				CreateObstacle (currentPoint, obstacleType, mat, 0, angle, 1);
				
				currentPoint -= space;
				
				iter--;
				timer = Time.time;
			}
			
			yield return null;
		}
	}
	
	
	public virtual void StartLevel()		// Расставляем препятствия для первого круга
	{
		// Lets the next Update choose a new sequence; with sequence set to 1, that choice comes
		// from the random group 16–18.
		sequenceTimer = (int)Time.time;
		sequence = 1;
		
		StartCoroutine (CreateStartSequence());
	}
	
	/// <summary>
	/// Returns the Z angle for the next obstacle of a sequence; time-based cases use Time.time at
	/// placement, so successive obstacles form spirals or swings, e.g. sequence 1 at t=10 and
	/// t=10.5 gives raw angles 850 and 892.5 before StepAngle with step 5; cases 16–18 ignore time
	/// and other values return 0.
	/// </summary>
	public virtual float GetObstacleSequenceValue (int val)
		{
		float angl = 0;
		float sin = 0;
		 
		switch (val)
		{
			// вращение
			case 1:
				angl = Sys.StepAngle(Time.time*85, 5); break;
			case 2:
				angl = Sys.StepAngle(Time.time*65, 5); break;
			case 3:
				angl = Sys.StepAngle(Time.time*135, 5); break;
			case 4:
				angl = -Sys.StepAngle(Time.time*85, 5); break;
			case 5:
				angl = -Sys.StepAngle(Time.time*65, 5); break;
			case 6:
				angl = -Sys.StepAngle(Time.time*135, 5); break;
			// качание
			case 7:
				// Swing amplitude is 360 or 720 degrees; dividing time by 2, 4 or 8 gives periods
				// of about 12.6, 25.1 and 50.3 seconds, and case 9 about 6.3.
				sin = Mathf.Sin(Time.time/2)*360; angl = Sys.StepAngle(sin, 5); break;
			case 8:
				sin = Mathf.Sin(Time.time/4)*360; angl = Sys.StepAngle(sin, 5); break;
			case 9:
				sin = Mathf.Sin(Time.time)*360;
				angl = Sys.StepAngle(sin, 5);
				print("Angle : " + angl);
				print("Sinus : " + sin);
				break;
			case 10:
				sin = Mathf.Sin(Time.time/4)*720; angl = Sys.StepAngle(sin, 5); break;
			case 11:
				sin = Mathf.Sin(Time.time/8)*720; angl = Sys.StepAngle(sin, 5); break;
			case 12:
				sin = Mathf.Sin(Time.time/2)*720; angl = Sys.StepAngle(sin, 5); break;
			case 13:
				angl = Sys.StepAngle(Time.time*90, 5); break;
			case 14:
				angl = -Sys.StepAngle(Time.time*90, 5); break;
			case 15:
				sin = Mathf.Sin(Time.time/2)*720; angl = Sys.StepAngle(sin, 5); break;
			// рандом
			case 16:
				angl = Sys.StepAngle(Random.Range(0f, 360f) , 25); break;
			case 17:
				angl = Sys.StepAngle(Random.Range(0f, 360f) , 45); break;
			case 18:
				angl = Sys.StepAngle(Random.Range(0f, 360f) , 90); break;
			default:
				break;
		};
		
		return angl;
	}
}
