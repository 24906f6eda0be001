using Metadata;

namespace App.Avatars
{
	static class FlyActionResolver
	{
		/// <summary>
		/// The adornment's actions for the gender: female ones for Female, male ones otherwise.
		/// </summary>
		public static FlyAdornmentTemplate.FlyActions GetActions(FlyAdornmentTemplate template, Gender gender)
		{
			return gender == Gender.Female ? template.femaleFlyActions : template.maleFlyActions;
		}
	}
}
