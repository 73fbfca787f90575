namespace HDSound
{
	// Sound clips the game plays by name.
	public enum eSound
	{
		TitleBGM, GameBGM, GameBGM2, SFX_Button_Press, SFX_Hit_09, gold_big, gold_small, achievement_complete
	}
}
