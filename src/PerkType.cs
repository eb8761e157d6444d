public enum PerkType
{ 
	Default,
	CriticalHit,			// Критический удар 
	AccurateHit,			// Меткий выстрел
	ExplosiveArrow,			// Взрывная стрела
	Burner,					// Палач  
	ThroughShot,			// Сквозной выстрел   
	DamagelessShot,			// Бесшумные выстрелы	
	PoisonousArrow,			// Ядовитые стрелы
	Infection,				// Чума
	IceArrow,				// Ледяная стрела
	BonusAgainstInfantry,	// Против пехоты 
	FireArrow,				// Огненные стрелы
	BonusAgainstArchers,	// Дуэлянт
	TwoArrows,				// Двойной выстрел
	BonusAgainstUndead,		// Гроза нечисти    
	UndeadMadness,			// Неистовство       
	LethalForce,            // Мертвый сосед	
	StunShot,				// Я не ударял
	ReduceArmor10,			// Тонкая броня
	ReduceArmor30,			// Проглядел      
	Unused,					// вырезанные перки
}
