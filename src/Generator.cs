using UnityEngine;
using System.Collections.Generic;
using System;
using System.Xml;
using System.Linq;
/** \ingroup  Soldier
 * Класс, отвечающий за создание врагов на уровне  */
public class Generator : MonoBehaviour {
	/// <summary>
	/// Ссылка на экземпляр окна генератора врагов
	/// </summary>
	public static Generator Instance;
	public string Error = string.Empty;
	public string Log = string.Empty;
	public List<EEnemy> lost = new List<EEnemy>();
	/// <summary>
	/// Список шаблонов врагов для генерации
	/// </summary>
	public List<EnemyScheme> SchemesForGenerate;
	/// <summary>
	/// Лист с теми группами врагов, что могут быть использованы для замены
	/// </summary>
	public List<Replacement> ReplacesCanBeMadeAtThisLevel;
	/// <summary>
	/// Лист с типами врагов. которые могут быть сгенерированы на данном точительном уровне
	/// </summary>
	public List<EEnemy> EnemiesWhichCanGenerate;
	/// <summary>
	/// Список обычных уровней
	/// </summary>
	public List<Level> Levels;
	/// <summary>
	/// Список уровней, критических для сгенерирования каких либо отрядов врагов
	/// </summary>
	public List<Level> BossLevels;
	/// <summary>
	/// Список врагов, что сгенерировались на этом уровне
	/// </summary>
	public List<BasicEnemy> EnemiesOnLevel;
	/// <summary>
	/// Номер уровня, для которого производится тестдрайв
	/// </summary>
	public int LevelToTest;
	/// <summary>
	/// Уровень, что был создан генератором
	/// </summary>
	public Level LevelParameters;
	/// <summary>
	/// Разрешение на генерацию. True - генерировать, false - остановить генерацию до следующего вызова.
	/// </summary>
	public bool CanGenerate = false;
	/// <summary>
	/// Статус игры. True - игра началась, false - игра не началась.
	/// </summary>
	public bool GameStarted = false;
	/// <summary>
	/// Время до генерации следующего отряда
	/// </summary>
	public float TimeToCreate = 0f;
	/// <summary>
	/// Позиция по оси Z, в которой производится генерация очередного юнита
	/// </summary>
	public float ZPoint= 0f;
	/// <summary>
	/// Количество сгенеренных врагов
	/// </summary>
	public int Generated= 0;
	/// <summary>
	/// Шаблон прогресс-бара над юнитом
	/// </summary>
	public GameObject Life;
	/// <summary>
	/// Ссылка на GameObject панели отображения прогресс-бара
	/// </summary>
	public Transform GuiPanel; 
	/// <summary>
	/// Ссылка на камеру, что отображает прогресс-бар
	/// </summary>
	public Camera GuiCamera;
	/// <summary>
	/// Ссылка на основную камеру
	/// </summary>
	public Camera MainCamera;
	/// <summary>
	/// Ссылка на прогресс-бар уровня
	/// </summary>
	public ProgressLine Progress;
	/// <summary>
	/// Полное время уровня
	/// </summary>
	public float MaxLevelTime;
	/// <summary>
	/// Внутренний счетчик времени уровня
	/// </summary>
	public float LevelTime;

	public Dictionary<EEnemy,float> EnemyQuality;
	public float LevelQuality = 0;
	public float LevelQualityCoeff = 0;
	public float EnemiesLevelCoeff = 0;
	public float RandomQualityForEnemy = 0f;
	public float CyclesCount;
	public float[] CyclesQuality;
	public UpgradeLevelCycle[] UpgradeLevelCycles;
	public LevelGeneratingSchemes[] GeneratingSchemesForLevel; 
	public List<Replacement> GeneratingSchemesForReplace;
	public EEnemy StartedEnemy;
	public EEnemy LastGeneratedEnemy;
	public float MinTimeToUnit;
	public float MaxTimeToUnit;
	public float CoeffToEndPause;
	public bool IsTesting = false;

	public float startTime= 0;
	public float endTime = 0;
	public DateTime StartedTime;
	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake() {
		Instance = this;
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start() {
		MainCamera = Camera.main;
		GuiPanel = WindowsController.Instance.GUIPanel.transform;
		GuiCamera = WindowsController.Instance.GUICamera;
		LoadEnemyQuality();
		LoadSchemes();
		LoadGeneratingSchemesGroup();
		RefreshEnemiesForLevel();
		ReplacesCanBeMadeAtThisLevel = GetAvailableSchemesForReplace();
		LoadLevels();
		LoadBosslevels();
		ZPoint = Camera.main.ViewportToWorldPoint(new Vector3(1f, 0.59f, 26.5f)).z + 2f;
	}
	/// <summary>
	/// Загружает все схемы врагов из ресурсов
	/// </summary>
	public void LoadSchemes(){
		SchemesForGenerate = new List<EnemyScheme>();
		XmlDocument xmlLevelDoc = new XmlDocument();
		xmlLevelDoc.LoadXml(((TextAsset)Resources.Load("EnemySchemes", typeof(TextAsset))).text);
		XmlNode root = xmlLevelDoc.FirstChild;
		foreach(XmlElement node in root.ChildNodes){
			EnemyScheme _scheme = new EnemyScheme();
			_scheme.Name = node.Name;
			_scheme.Enemies = new List<EnemySchemeParameter>();
			int _count = 0;
			foreach(XmlElement _params in node.ChildNodes){
				switch(_params.Name){
					case "Rows_Columns":
						string _area = _params.Attributes["value"].Value;
						_scheme.Area = new Vector2(Convert.ToInt32(_area.Split(':')[0]),Convert.ToInt32(_area.Split(':')[1]));
						break;
					case "UseInRandom":
						_scheme.UseInRandomGenerating = Convert.ToBoolean(_params.Attributes["value"].Value);
					break;
					default:
						EnemySchemeParameter _param = new EnemySchemeParameter();
						_param.EnemyType = Convert.ToInt32(_params.Attributes["value"].Value);
						_count++;
						_scheme.Enemies.Add(_param);
						break;
				}
			}
			SchemesForGenerate.Add(_scheme);
		}
		Error += "Schemes is loaded: "+SchemesForGenerate.Count+"\n";
	}
	/// <summary>
	/// Высчитывает"ценность" каждого врага
	/// </summary>
	public void LoadEnemyQuality() {
		EnemyQuality = new Dictionary<EEnemy, float>();
		EnemiesWhichCanGenerate = new List<EEnemy>();
		float _health = 0;
		float _armor =0;
		float _speed = 0;
		int _level = 0;
		float _quality = 0;
		for(int _k = 0; _k< (int)EEnemy.COUNT; _k++){
			DBClassEntity _data = DBManager.Instance[((EEnemy)_k).ToString()];
			if(_data!=null){
				_data.GetValue<float>("Health", out _health, 0)
						.GetValue<float>("Armor", out _armor, 0)
						.GetValue<float>("Speed", out _speed, 0)
						.GetValue<int>("EnemyLevel", out _level, 0);
				_quality = (_health*(_armor+100)/100) * (_speed<2?2:_speed) * (_k == (int)EEnemy.COVER_1||_k == (int)EEnemy.COVER_2||_k == (int)EEnemy.COVER_3?1.75f:1);
				EnemyQuality.Add((EEnemy)_k, _quality);
			}
		}
	}
	/// <summary>
	/// Загружает параметры и схемы для продвижения уровней по сложности
	/// </summary>
	public void LoadLevels(){
		Levels = new List<Level>();
		XmlDocument xmlLevelDoc = new XmlDocument();
		xmlLevelDoc.LoadXml(((TextAsset)Resources.Load("Levels", typeof(TextAsset))).text);
		XmlNode root = xmlLevelDoc.FirstChild;
		foreach(XmlElement node in root.ChildNodes){
			if(node.Name == "ActiveLevel"){
				LevelToTest = Convert.ToInt32(node.Attributes["value"].Value);
			}
			else{
				Level _level = new Level();
				_level.SchemeInLevel = new List<LevelParameter>();
				_level.LevelNumber = Convert.ToInt32(node.Attributes["Number"].Value);
				foreach(XmlElement _param in node.ChildNodes){
					LevelParameter _lvlParam = new LevelParameter();
					_lvlParam.Name = _param.Name;
					foreach(XmlElement _params in _param.ChildNodes){
						switch(_params.Name){
								case "Name":
									_lvlParam.LevelsGroupName = _params.Attributes["value"].Value;
								break;
								case "Pause":
									_lvlParam.Pause = Convert.ToSingle(_params.Attributes["value"].Value);
								break;
								case "DefaultEnemy":
									_lvlParam.Enemy = (EEnemy)Convert.ToInt32(_params.Attributes["value"].Value);
								break;
						}
					}
					_level.SchemeInLevel.Add(_lvlParam);
				}
				Levels.Add(_level);
			}
		}
		Error += "Levels is loaded: "+Levels.Count+"\n";
		Error += "Test Level: "+LevelToTest.ToString()+"\n";
	}

	public void LoadGeneratingSchemesGroup(){
		GeneratingSchemesForLevel = new LevelGeneratingSchemes[35];
		GeneratingSchemesForReplace = new List<Replacement>();

		foreach(EnemyScheme _scheme in SchemesForGenerate){
			if(!_scheme.UseInRandomGenerating){
				continue;
			}
			else{
				int _countEnemies = -1;
				bool _available = true;
				float _quality = -1f;
				foreach(EnemySchemeParameter _parameter in _scheme.Enemies){
					if(_parameter.EnemyType == 0){
						continue;
					}
					_countEnemies++;
					if(_parameter.EnemyType <= 1){
						_available = false;
					}
					else{
						_quality += EnemyQuality[GetEnemyFromScheme(_parameter.EnemyType)]/EnemyQuality[EEnemy.WARDER_1];
					}
				}
				if(_countEnemies ==-1){
					continue;
				}
				if(_available){
					Replacement _sch = new Replacement();
					_sch.Quality = _quality;
					_sch.SchemeName = _scheme.Name;
					GeneratingSchemesForReplace.Add(_sch);
				}
				else{
					if(GeneratingSchemesForLevel[_countEnemies] == null){
						GeneratingSchemesForLevel[_countEnemies] = new LevelGeneratingSchemes();
					}
					if( GeneratingSchemesForLevel[_countEnemies].SchemesName == null){
						GeneratingSchemesForLevel[_countEnemies].SchemesName = new	List<string>();
					}
					GeneratingSchemesForLevel[_countEnemies].CountInScheme = _countEnemies;
					GeneratingSchemesForLevel[_countEnemies].SchemesName.Add (_scheme.Name);
					
				}
			} 
		}
		GeneratingSchemesForReplace.Sort(SortSchemes);
	}
	private static int SortSchemes(Replacement x, Replacement y){
		if(x.Quality > y.Quality){
			return 1;
		}
		else if(x.Quality< y.Quality){
			return -1;
		}
		return 0;
	}
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update () 
	{ 
		if (!CanGenerate)
			return;

		if (!IsTesting)
		{
			if (GameStarted && Generated <= 0 && LevelParameters.SchemeInLevel.Count == 0) {
				LevelStatistics.Life = MainFence.Instance.Health/MainFence.Instance.MaxHealth;
				LevelStatistics.Coins = 100;
				LevelStatistics.Diamonds = 2;
				WindowsController.Instance.StartFadeTo(EGameState.END_SCREEN);
				GameStarted = false;
				CanGenerate = false;
				if (MagicSkillController.Instance.isMagicActivated)
				{
					MagicSkillController.Instance.LaunchMagic();
				}
				GlobalVariables.ActiveMissionLevel++;
				return;
			}
			if (LevelTime < MaxLevelTime) 
			{
				LevelTime += Time.deltaTime;
				Progress.Value = LevelTime/MaxLevelTime;
			}
		}
		if(LevelParameters.SchemeInLevel.Count != 0){
			TimeToCreate -= Time.deltaTime;
			if(TimeToCreate<=0)
			{
				if (IsBossScheme(LevelParameters.SchemeInLevel[0].LevelsGroupName))
				{
					if (CanGenerateBossScheme())
					{
						GenerateGroup(GetScheme(LevelParameters.SchemeInLevel[0].LevelsGroupName), LevelParameters.SchemeInLevel[0].Enemy);
					}
					else
					{
						TimeToCreate += Time.deltaTime;
						return;
					}
				}
				else
				{
					GenerateGroup(GetScheme(LevelParameters.SchemeInLevel[0].LevelsGroupName), LevelParameters.SchemeInLevel[0].Enemy);
				}
				TimeToCreate += LevelParameters.SchemeInLevel[0].Pause;
				LevelParameters.SchemeInLevel.RemoveAt(0);
				GameStarted = true;
			}
		}
	}

	private bool IsBossScheme(string levelsGroupName)
	{
		var scheme = GetScheme(LevelParameters.SchemeInLevel[0].LevelsGroupName);
		foreach (var enemySchemeParameter in scheme.Enemies)
		{
			var enemy = GetEnemyFromScheme(enemySchemeParameter.EnemyType);
			if (enemy >= EEnemy.BOSS_1 && enemy <= EEnemy.BOSS_6)
			{
				return true;
			}
		}
		return false;
	}

	private bool CanGenerateBossScheme()
	{
		if (Generated <= 0)
		{
			return true;
		}
		return false;
	}
	/// <summary>
	/// Запускает генерацию
	/// </summary>
	public void StartGenerate(){
		Error = string.Empty;
		LevelStatistics.Reset();
		RefreshEnemiesForLevel();
		ReplacesCanBeMadeAtThisLevel = GetAvailableSchemesForReplace();
		if(IsTesting){
			StartGenerate(LevelToTest);
		}
		else{
			StartGenerate(LevelStatistics.ActiveLevel);
		}
		StartedTime = DateTime.Now; 
		Error += "Game Started at: "+DateTime.Now.ToString()+"\n"; 
	}
	/// <summary>
	/// Запускает генерацию для уровня с заданным номером.
	/// </summary>
	/// <param name='_level'>
	/// Номер уровня, для которого запускается генерация. Если уровня нет в списке уровней, он будет сгенерирован рандомно.
	/// </param>
	public void StartGenerate(int _level){
		Log += "Запуск уровня "+_level+"\n";
		Error += "Start generate "+_level+" Level\n";
		LevelParameters = GetLevel(_level);
		if(LevelParameters == null){ //Если не нашли схему на данный уровень - сгенерировали сами :)
			GenerateRandom(_level);
		}
		AddSchemesWithBosses(_level);
		foreach(LevelParameter _parameter in LevelParameters.SchemeInLevel){
			MaxLevelTime += _parameter.Pause;
		}
		EnemiesOnLevel = new List<BasicEnemy>();
	}

	private void AddSchemesWithBosses(int _level)
	{
		var lvl = BossLevels.FirstOrDefault(level => level.LevelNumber == _level);
		if (lvl == null)
			return;
		foreach (var bossLevel in lvl.SchemeInLevel)
		{
			LevelParameters.SchemeInLevel.Add(bossLevel);
		}
	}

	private void LoadBosslevels()
	{
		BossLevels = new List<Level>();
		XmlDocument xmlLevelDoc = new XmlDocument();
		xmlLevelDoc.LoadXml(((TextAsset) Resources.Load("BossLevels", typeof (TextAsset))).text);
		XmlNode root = xmlLevelDoc.FirstChild;
		foreach (XmlElement node in root.ChildNodes)
		{
			Level _level = new Level();
			_level.SchemeInLevel = new List<LevelParameter>();
			_level.LevelNumber = Convert.ToInt32(node.Attributes["Number"].Value);
			foreach (XmlElement _param in node.ChildNodes)
			{
				LevelParameter _lvlParam = new LevelParameter();
				_lvlParam.Name = _param.Name;
				foreach (XmlElement _params in _param.ChildNodes)
				{
					switch (_params.Name)
					{
						case "Name":
							_lvlParam.LevelsGroupName = _params.Attributes["value"].Value;
							break;
						case "Pause":
							_lvlParam.Pause = Convert.ToSingle(_params.Attributes["value"].Value);
							break;
						case "DefaultEnemy":
							_lvlParam.Enemy = (EEnemy) Convert.ToInt32(_params.Attributes["value"].Value);
							break;
					}
				}
				_level.SchemeInLevel.Add(_lvlParam);
			}
			BossLevels.Add(_level);
		}
	}

	/// <summary>
	/// Устанавливает разрешение на генерацию.
	/// </summary>
	public void Launch(){
		CanGenerate = true;
		Generated = 0;
		TimeToCreate = 0;
	}

	/// <summary>
	/// Высчитывает, какие типы врагов могут быть сгенерированны на данном уровне
	/// </summary>
	public void RefreshEnemiesForLevel(){		
		Reset();
		EnemiesWhichCanGenerate = new List<EEnemy>();
		int _currentLevel = 0;
		int _endLevel = 5;
			for(int _k = 0; _k< (int)EEnemy.COUNT; _k++){
			if(_k==(int)EEnemy.MAIN || _k==(int)EEnemy.OBTACLE){continue; }
			DBClassEntity _data = DBManager.Instance[((EEnemy)_k).ToString()];
			if(_data!=null){
				_data.GetValue<int>("EnemyLevel", out _currentLevel, 0)
					.GetValue<int>("DisapearLevel", out _endLevel, 0);
				if(LevelStatistics.ActiveLevel >= _currentLevel && LevelStatistics.ActiveLevel <= _endLevel){
					EnemiesWhichCanGenerate.Add((EEnemy)_k);	
					if(_currentLevel == LevelStatistics.ActiveLevel){
						StartedEnemy = (EEnemy)_k;
					}		
				}
			}
		}

		CyclesCount = 0;
		foreach(UpgradeLevelCycle _cycle in UpgradeLevelCycles){
			if(_cycle.LevelNumber<=LevelStatistics.ActiveLevel){
				CyclesCount += _cycle.AddCyclesCount;
			}
		}
		if(CyclesCount>=CyclesQuality.Length){
			CyclesCount=CyclesQuality.Length;
		}
	}
	
	/// <summary>
	/// Ищет сгенерированный уровень по номеру. Если не находит, возвращает null
	/// </summary>
	/// <returns>
	/// Сгенерированный уровень
	/// </returns>
	/// <param name='number'>
	/// Номер уровня.
	/// </param>
	public Level GetLevel(int _number){
		foreach(Level _level in Levels){
			if(_level.LevelNumber == _number){
				return _level;
			}
		}
		return null;
	}
	/// <summary>
	/// Генерирует группу юнитов
	/// </summary>
	/// <param name='_group'>
	/// Схема группы
	/// </param>
	/// <param name='_basicType'>
	/// Тип юнитов
	/// </param>
	public void GenerateGroup(EnemyScheme _group, EEnemy _basicType = EEnemy.NONE, bool escort = false){

		float _position = UnityEngine.Random.Range(-3,5-(int)_group.Area.x)*1.5f ;
		Vector3 _currentPoint = new Vector3(_position, 0f,ZPoint);
		if(_group.Enemies[0].EnemyType < 2 && _basicType >=EEnemy.WIZARD_1 && _basicType <= EEnemy.WIZARD_3){
			EEnemy _change = GetNotWizardEnemyForLevel(LevelParameters.LevelNumber);
			_group = new EnemyScheme { Name = _group.Name, Area = _group.Area, Enemies = _group.Enemies.ConvertAll(p => new EnemySchemeParameter { EnemyType = p.EnemyType }) };
			_group.Enemies[_group.Enemies.Count/2].EnemyType = (int)_basicType;
			_basicType = _change;
		}	 	
		int _index = 0;
		for(int j = 0; j < _group.Area.x; j++){
			for(int y = 0; y<_group.Area.y; y++){
				EnemySchemeParameter _params = _group.Enemies[_index];
				if(_params.EnemyType == 0){
					_index++;
					continue;
				}
				GameObject _enemy = null;
				if (_params.EnemyType > 2)
				{
					Error += "Enemy is Generated: " + GetEnemyFromScheme(_params.EnemyType) + "\n";
					_enemy = GetEnemy(GetEnemyFromScheme(_params.EnemyType));
				}
				else
				{
					Error += "Enemy is Generated: "+ _basicType+"\n";
					_enemy = GetEnemy(_basicType);
				}
				_enemy.transform.position = _currentPoint + new Vector3(j*1.5f, -1f, y*2f);
				_enemy.transform.parent = transform;
				_enemy.name = _enemy.name + "_" + j + y;
				LifeBar _bar = ((GameObject)Instantiate(Life)).GetComponent<LifeBar>();
				_bar.transform.parent = GuiPanel;
				_bar.GUICamera = GuiCamera;
				_bar.MainCamera = MainCamera;
				_bar.transform.localScale = Vector3.one;
				_bar.enabled = false;
				BasicEnemy _base = _enemy.GetComponent<BasicEnemy>();
				_base.HealthBar = _bar;
				_bar.UpdatePosition(_enemy.transform.position + new Vector3(0f,1.2f,-0.6f));
				if (escort && Catapult.Instance != null)
				{
					Catapult.Instance.CollidedEnemy = _base;
				}
				_index++;
			}
		}
	}
	
/// <summary>
/// Генерирует рандомом уровень с заданным учетом сложности сложностью
/// </summary>
/// <param name='_number'>
/// Сложность уровня
/// </param>
	public void GenerateRandom(int _number){
		Log += "Запуск генерации врагов для уровня\n";
		Error += "Start Random Generate for level "+_number+"\n";
		LevelQuality = 1+(_number-3*Mathf.Floor(_number/10f-0.01f))*LevelQualityCoeff-LevelQualityCoeff;
		
		Error += "Level Quality is "+LevelQuality+"\n";
		Log += "Сложность уровня -> "+LevelQuality+"\n";
		LevelParameters = new Level();
		LevelParameters.SchemeInLevel = new List<LevelParameter>();
		LevelParameters.LevelNumber = _number+34;

		float _replacementChanse = 0f;
		DBManager.Instance["GLOBAL"].GetValue<float>("ReplaceChance", out _replacementChanse, 10f);
		
		for(int _cycle=0; _cycle<CyclesCount; _cycle++){
			Log += "<------------------>\n";
			if(_cycle == 0){
				Log += "Начало генерации ЗАВЯЗКИ\n";
			}
			else if(_cycle == CyclesCount-1){
				Log += "Начало генерации КУЛЬМИНАЦИИ\n";
			}else{
				Log += "Генерация РАЗВИТИЯ. Цикл -> "+_cycle+"\n";
			}
			float _cycleQuality = 0;
			_cycleQuality = CyclesQuality[_cycle]*LevelQuality; //Получаем сложность цикла
			_cycleQuality += _cycleQuality * (UnityEngine.Random.Range(0f,1f) - 0.5f)*RandomQualityForEnemy; //Рандомно добавляем/уменьшаем
			if(_cycle == CyclesCount-1){
				_cycleQuality *=2;
			}
			Log += "Расчетный коеффициент -> "+_cycleQuality+"\n";

			//=========================================================
			if(_cycle!=0 && _cycle != CyclesCount-1){ //Пытаемся сгенерировать 2ую группу юнитов
				Log += "Попытка сгенерировать дополнительную волну для "+_cycle+" цикла\n";
				if(UnityEngine.Random.Range(0,100)>=50){
					Log += "Попытка удачная\n";
					LevelParameter _advParam = new LevelParameter();
					_advParam.Name = "AddGroupFor_"+_cycle;
					_advParam.Enemy = GetEnemyForLevel(_number);
					if(EnemiesWhichCanGenerate.Count>1){
						do{
							_advParam.Enemy = GetEnemyForLevel(_number);
						} while(_advParam.Enemy == LastGeneratedEnemy);
					}
					Log += "Полученнный враг -> "+_advParam.Enemy.ToString()+"\n";
						if(UnityEngine.Random.Range(0,100)<60)	{ //60% шанс генерации волны 1-го типа
							_advParam.LevelsGroupName = GetRandomGroup(0);
						}
						else{
							_advParam.LevelsGroupName = GetRandomGroup(1);
						}
					Log += "Выбранная волна -> "+_advParam.LevelsGroupName+"\n";
					_advParam.Pause = 2f;
					Log += "Пауза -> "+_advParam.Pause+"\n";
					LevelParameters.SchemeInLevel.Add(_advParam);
					LastGeneratedEnemy = _advParam.Enemy;
				}
				else{
					Log+="Попытка неудачная\n";
				}
			}
			//=========================================================
			
			LevelParameter _parameter = new LevelParameter();
			_parameter.Name = "Group_"+_cycle;
			int _unitsCount = 0;
			if(StartedEnemy == EEnemy.NONE){
				_parameter.Enemy = GetEnemyForLevel(_number); //Получаем юнита, которого будем генерировать
				if(EnemiesWhichCanGenerate.Count>1){
					do{
						_parameter.Enemy = GetEnemyForLevel(_number);
					} while(_parameter.Enemy == LastGeneratedEnemy);
				}
			}
			else{
				_parameter.Enemy = StartedEnemy;
				StartedEnemy = EEnemy.NONE;
			}
			Log += "Полученнный враг -> "+_parameter.Enemy.ToString()+"\n";
			Log += "Его сложность -> "+EnemyQuality[_parameter.Enemy]/EnemyQuality[EEnemy.WARDER_1]+"\n";


			_unitsCount = Mathf.RoundToInt(_cycleQuality/(EnemyQuality[_parameter.Enemy]/EnemyQuality[EEnemy.WARDER_1])); //Считаем, сколько у нас таких юнитов для данного коеффициента

			if(_unitsCount>12){ 
				_unitsCount=12;
			}
			if(_cycle==0){ //Из завязки мы врядли получим только 1 юнита...
				_unitsCount=1;
			}
			string _scheme = string.Empty;
			if(_cycle>0){
				Log += "Попытка замены\n";
					if( UnityEngine.Random.Range(0f,100f)< _replacementChanse){
						Log += "Сработал шанс на замену группы\n";
						List<string> _names = new List<string>();
						foreach(Replacement _replacement in ReplacesCanBeMadeAtThisLevel){
							if(_replacement.Quality > _cycleQuality-1f && 
								_replacement.Quality < _cycleQuality+1f){
								_names.Add (_replacement.SchemeName);
							}
						}
						Log += "Количество схем для замены -> "+_names.Count+"\n";
						if(_names.Count>=1){
							_scheme =  _names[UnityEngine.Random.Range(0,_names.Count)];
						}
						Log += "Волна для замены -> "+_scheme+"\n";
					}
					else{
						Log += "Попытка неудачная\n";

					}
			}
			Log += "Расчитанное количество юнитов по выбранному юниту и коеффициенту -> "+_unitsCount+"\n";
			_parameter.LevelsGroupName = string.IsNullOrEmpty(_scheme)?GetRandomGroup(_unitsCount-1):_scheme;		//получаем имя схемы для данного количества юнитов. Если для этого количества схемы не найдено - то рандомно
			Log += "Полученная волна по количеству -> "+ _parameter.LevelsGroupName +"\n";
			if(_cycle!=CyclesCount-1){
				_parameter.Pause = (_unitsCount*(UnityEngine.Random.Range(MinTimeToUnit, MaxTimeToUnit)-0.02f*_unitsCount)); 
			}
			else{
				_parameter.Pause = 0;
			}
			Log += "Расчитанная пауза -> "+_parameter.Pause+"\n";
			LevelParameters.SchemeInLevel.Add(_parameter);
			LastGeneratedEnemy = _parameter.Enemy;
			Log += "<------------------>\n";
		}
	}
	
	/// <summary>
	/// Получает случайного юнита, которого можно заспанив на данный момент
	/// </summary>
	/// <returns>
	/// The enemy for level.
	/// </returns>
	/// <param name='_type'>
	/// Unused.
	/// </param>
	public EEnemy GetEnemyForLevel(int _type){
		List<EEnemy> enemies = EnemiesWhichCanGenerate;
			enemies.Remove(EEnemy.CATAPULT_1);
			enemies.Remove(EEnemy.CATAPULT_2);
			enemies.Remove(EEnemy.CATAPULT_3);
			enemies.Remove(EEnemy.COVER_1);
			enemies.Remove(EEnemy.COVER_2);
			enemies.Remove(EEnemy.COVER_3);
			return EnemiesWhichCanGenerate[NGUITools.RandomRange(0,EnemiesWhichCanGenerate.Count-1)];
	}
	
	private List<Replacement> GetAvailableSchemesForReplace(){
		List<Replacement> _availableSchemes = new List<Replacement>();
		foreach(Replacement _replace in GeneratingSchemesForReplace){
			bool _available = true;
			EnemyScheme _scheme=GetScheme(_replace.SchemeName);
			foreach(EnemySchemeParameter _params in _scheme.Enemies){
				if(!EnemiesWhichCanGenerate.Contains(GetEnemyFromScheme(_params.EnemyType)) && _params.EnemyType >=2){
					_available = false;
					break;
				}
			}
			if(_available){
				_availableSchemes.Add(_replace);
			}
		}
		return _availableSchemes;
	}
	
	/// <summary>
	/// Получает исключительно не чародеев. Костыль, поддерживаемый для генератора врагов, который рандомит врагов при их распределении
	/// по волнам. Когда в волне выпало 1 чародей, его необходимо заменить на какого либо другого врага, чтоб не портить баланс.
	/// Метод имеет одинаковый шанс на выпадение всех типов юнитов.
	/// </summary>
	public EEnemy GetNotWizardEnemyForLevel(int _type){ 
		List<EEnemy> _enemies = new List<EEnemy>(EnemiesWhichCanGenerate);
		for(int _k=(int)EEnemy.WIZARD_1; _k<=(int)EEnemy.WIZARD_3; _k++){
			_enemies.Remove((EEnemy)_k);
		}
		_enemies.Remove(EEnemy.CATAPULT_1);
		_enemies.Remove(EEnemy.CATAPULT_2);
		_enemies.Remove(EEnemy.CATAPULT_3);
		_enemies.Remove(EEnemy.COVER_1);
		_enemies.Remove(EEnemy.COVER_2);
		_enemies.Remove(EEnemy.COVER_3);
		if(_enemies.Count!=0){
			return _enemies[NGUITools.RandomRange(0,_enemies.Count-1)]; //Если найдены варианты - берется случайный среди них
		}
		Debug.LogError("CANT CREATE ANY UNIT TO REPLACE WIZARDS IN WAVE");
		return EEnemy.WARDER_1;	 //Если варианты не найдены!	
	}
	
	/// <summary>
	/// Получает вид юнита для генерации из указателей в схеме
	/// </summary>
	/// <returns>
	/// The enemy from scheme.
	/// </returns>
	/// <param name='_type'>
	/// Указатель в схеме
	/// </param>
	private EEnemy GetEnemyFromScheme(int _type){
		switch(_type){
		case 2: return EEnemy.WARDER_1;
		case 3: return EEnemy.WARDER_2;
		case 4: return EEnemy.WARDER_3;
		case 5: return EEnemy.FOOTMAN_1;
		case 6: return EEnemy.FOOTMAN_2;
		case 7: return EEnemy.FOOTMAN_3;
		case 8: return EEnemy.KNIGHT_1;	
		case 9: return EEnemy.KNIGHT_2;	
		case 10: return EEnemy.KNIGHT_3;		
		case 11: return EEnemy.ARCHER_1;	
		case 12: return EEnemy.ARCHER_2;	
		case 13: return EEnemy.ARCHER_3;	
		case 14: return EEnemy.WIZARD_1;	
		case 15: return EEnemy.WIZARD_2;	
		case 16: return EEnemy.WIZARD_3;
		case 17: return EEnemy.COVER_1;
		case 18: return EEnemy.COVER_2;
		case 19: return EEnemy.COVER_3;
		case 20: return EEnemy.CATAPULT_1;
		case 21: return EEnemy.CATAPULT_2;
		case 22: return EEnemy.CATAPULT_3;
		case 23: return EEnemy.BOSS_1;
		case 24: return EEnemy.BOSS_2;
		case 25: return EEnemy.BOSS_3;
		case 26: return EEnemy.BOSS_4;
		case 27: return EEnemy.BOSS_5;
		case 28: return EEnemy.BOSS_6;
		}
		return EEnemy.WARDER_1;
	}
	
	/// <summary>
	/// Сбрасывает все настройки уровня к базовому состоянию до следующей генерации
	/// </summary>
	public void Reset(){ 
		Log = string.Empty;
		CanGenerate = false;
		GameStarted = false;
		StartedEnemy = EEnemy.NONE;
		foreach(BasicEnemy _enemy in EnemiesOnLevel){
			if(_enemy!=null){			
				Destroy(_enemy.gameObject);
			}
		}
		EnemiesOnLevel = new List<BasicEnemy>();
		LevelParameters = new Level();
		LoadLevels();
		LoadBosslevels();
		MaxLevelTime = 0f;
		LevelTime = 0f;
	}
	/// <summary>
	/// Get New Enemy by type
	/// </summary>
	/// <returns>
	/// The enemy
	/// </returns>
	/// <param name='_type'> Enemy Type
	/// </param>
	private GameObject GetEnemy(EEnemy _type){
		GameObject _prefab = (GameObject)Resources.Load("Enemies/"+_type.ToString(), typeof(GameObject));
		return (GameObject) Instantiate (_prefab);
	}
	/// <summary>
	/// Получает схему группы по имени
	/// </summary>
	/// <returns>
	/// The scheme.
	/// </returns>
	/// <param name='_name'>
	/// Известное название группы
	/// </param>
	public EnemyScheme GetScheme(string _name){
		foreach(EnemyScheme _scheme in SchemesForGenerate){
			if(_scheme.Name == _name){
				return _scheme;
			}
		}
		return new EnemyScheme();
	}
	/// <summary>
	/// Случайно выбирает потенциально возможную группу с заданным количеством юнитов
	/// </summary>
	/// <returns>
	/// The name of the scheme
	/// </returns>
	/// <param name='_count'>
	/// Количество юнитов в группе минус один
	/// </param>
	private string GetRandomGroup(int _count){
		string _scheme = SchemesForGenerate[0].Name;
		if(_count>=0&&GeneratingSchemesForLevel[_count]!=null&&GeneratingSchemesForLevel[_count].SchemesName!=null){ 
			_scheme = GeneratingSchemesForLevel[_count].SchemesName[NGUITools.RandomRange(0, GeneratingSchemesForLevel[_count].SchemesName.Count-1)];
		}
		Log += "Получил рандомнуую волну -> "+_scheme+" по количеству "+(_count+1)+"\n";
		return _scheme;
	}
	/// <summary>
	/// Ставит игру на паузу или снимает ее
	/// </summary>
	public void Pause(){ 
		if(GlobalVariables.IsPaused){
			Time.timeScale = 1;
			GlobalVariables.IsPaused = false;
		}
		else{
			Time.timeScale = 0;
			GlobalVariables.IsPaused = true;
		} 
	}
	/// <summary>
	/// Уничтожитть врага. Удаляет его из списка сгенерированных врагов, уменьшает счетчик сгенерированных врагов
	/// </summary>
	/// <param name='_enemy'>
	/// Враг
	/// </param>
	public void DestroyEnemy(BasicEnemy _enemy){
		if (!CanGenerate)
			return;
		Generated--;
		EnemiesOnLevel.Remove(_enemy);
		
		if(LevelParameters != null && EnemiesOnLevel.Count == 0 &&  LevelParameters.SchemeInLevel.Count == 0&&Hero.Instance!=null){
			Statistics.Instance.PauseButton.gameObject.SetActiveRecursively(false);
			Hero.Instance.animation.CrossFade("win",0.2f);
			return;
		}
		if(LevelParameters.SchemeInLevel.Count != 0 && Generated == 1){ //Сбрасываем счетчик на оставшееся время, чтоб не было юнитов через 2 с
			LevelTime += TimeToCreate;
			TimeToCreate = 0f;	
		}
	}
	
	public void OnGUI(){
	}
	public void ClearGenerator()
	{
		Debug.Log("clear generator");
		foreach (Transform obj in transform)
		{
			Destroy(obj.gameObject);
		}
	}
	[Serializable]
	public class LevelGeneratingSchemes{
		public int CountInScheme;
		public List<string> SchemesName;
	}
}
