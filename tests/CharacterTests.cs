using System.Linq;
using UnityEngine;
using Xunit;

public class CharacterTests : TestWorld
{
    static CharacterManager StartCharacters()
    {
        CharacterManager manager = null;
        EngineDriver.Build(() =>
        {
            manager = Make<CharacterManager>("Characters");
            manager.m_characters = Enumerable.Range(0, 3).Select(i => new Character { m_charName = "Char " + i, m_unlockedByDefault = i == 0 }).ToArray();
        });
        return manager;
    }

    [Fact]
    public void UnlocksAndSelectionAreKept()
    {
        CharacterManager manager = StartCharacters();
        Character[] characters = manager.m_characters;
        Assert.Equal(new[] { false, true, true }, characters.Select(c => c.IsLocked()));
        Assert.Same(characters[0], manager.GetCurrentCharacter());

        characters[1].Unlock(true);
        manager.SelectCharacter(2);
        Assert.Same(characters[2], manager.GetCurrentCharacter());
        manager.SelectCharacter(characters[1]);
        Assert.Same(characters[1], manager.GetCurrentCharacter());
        characters[2].Unlock(false);
        Assert.Equal(new[] { false, false, false }, characters.Select(c => c.IsLocked()));

        Restart();
        manager = StartCharacters();
        Assert.Equal(new[] { false, false, true }, manager.m_characters.Select(c => c.IsLocked()));
        Assert.Equal("Char 1", manager.GetCurrentCharacter().m_charName);
    }
}
