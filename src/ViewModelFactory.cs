/*
 * Builds the game scene view model from a game and its config factory.
 */
using UnityEngine;

public static class ViewModelFactory
{
    public static GameSceneViewModel CreateGameViewModel(Game _game, IConfigFactory _configFactory) {
        return new GameSceneViewModel(_game, _configFactory);
    }
}
