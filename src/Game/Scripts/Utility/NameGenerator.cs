/*
 * Builds random display names by joining a word from one table with a word from a second, and
 * sometimes appending a two-digit number. Both tables map an integer key to a list of words. In
 * the shown data each key equals the letter count of every word in its list, and the two tables
 * hold the same lists. A word is picked in two steps: first a key (a length group), then a word
 * inside that group, so every group is equally likely whatever its size. The second word only
 * comes from groups whose key is below the length left after the first word. Overloads taking a
 * System.Random make the same picks from that generator, so a generator in the same state repeats
 * its choices.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game.Scripts.Utility
{
    /// <summary>
    /// Static only: the two word tables are shared by every call, and the Unity-based methods draw
    /// from Unity's global random state.
    /// </summary>
    public static class NameGenerator
    {
        /// <summary>
        /// Source of the first word. GetEntries looks groups up by their position in the key
        /// enumeration, not by key value. So the order of groups here decides which group each
        /// position lands on. Adding or removing a group changes the odds of every group.
        /// </summary>
        private static GeneratorDictionary _adjectives = new GeneratorDictionary
        {
            {
                8,
                new List<string>
                {
                    "Aardvark", "Anaconda", "Anteater", "Antelope", "Capuchin", "Capybara", "Cardinal", "Chipmunk",
                    "Crayfish", "Dormouse", "Dotterel", "Elephant", "Flamingo", "Flatworm", "Hamerkop", "Hedgehog",
                    "Kangaroo", "Kinkajou", "Lyrebird", "Mandrill", "Mongoose", "Mosquito", "Platypus", "Porpoise",
                    "Reindeer", "Seahorse", "Squirrel", "Starling", "Swiftlet", "Shrieker", "Guardian", "Follower",
                    "Stallion", "Cockatoo", "Scorpion", "Wanderer", "Gargoyle"
                }
            },
            {
                5,
                new List<string>
                {
                    "Addax", "Bison", "Camel", "Civet", "Cobra", "Crane", "Eagle", "Eland", "Finch", "Gecko", "Goose",
                    "Grebe", "Heron", "Horse", "Hyena", "Koala", "Lemur", "Llama", "Loris", "Louse", "Macaw", "Mamba",
                    "Moose", "Mouse", "Okapi", "Otter", "Panda", "Pygmy", "Quail", "Quoll", "Ratel", "Raven", "Sable",
                    "Shark", "Sheep", "Shrew", "Skunk", "Sloth", "Snail", "Snake", "Stoat", "Stork", "Tapir", "Teira",
                    "Tiger", "Whale", "Zebra", "Crest", "Crown", "Tooth", "Frill", "Skull", "Voice", "Sight", "Grasp",
                    "Thumb", "Talon", "Touch", "Racer", "Swoop", "Snarl", "Diver", "Spike", "Saver", "Cloud", "Storm",
                    "Scale", "Braid", "Belly", "Thief", "Sting", "Venom", "Queen", "Ninja", "Witch", "Sword", "Knife",
                    "Arrow", "Puppy", "Hound", "Robin", "Viper", "Bunny", "Piper", "Chill", "Fairy", "Pixie", "Rover",
                    "Raver", "Glass", "Flame", "Cloak", "Thorn", "Rider", "Stone", "Scowl", "Spear", "Razor", "Shirt",
                    "Shift"
                }
            },
            {
                9,
                new List<string>
                {
                    // nine letter animals
                    "Albatross", "Alligator", "Angelfish", "Armadillo", "Barracuda", "Butterfly", "Cassowary",
                    "Centipede", "Cockroach", "Cormorant", "Corncrake", "Crocodile", "Crossbill", "Dragonfly",
                    "Earthworm", "Goldfinch", "Goosander", "Jellyfish", "Millipede", "Orangutan", "Partridge",
                    "Porcupine", "Sandpiper", "Tarantula",
                    "Lightning"
                }
            },
            {
                6,
                new List<string>
                {
                    "Alpaca", "Baboon", "Badger", "Beaver", "Beetle", "Caiman", "Cicada", "Coyote", "Curlew", "Donkey",
                    "Dugong", "Dunlin", "Falcon", "Ferret", "Gannet", "Gentoo", "Gerbil", "Gibbon", "Grivet", "Grouse",
                    "Hoopoe", "Hornet", "Iguana", "Impala", "Jackal", "Jaguar", "Kitten", "Lizard", "Locust", "Magpie",
                    "Mantis", "Marten", "Monkey", "Ocelot", "Osprey", "Oyster", "Parrot", "Pigeon", "Plover", "Pollan",
                    "Puffin", "Quagga", "Quelea", "Rabbit", "Salmon", "Scarab", "Serval", "Shrike", "Spider", "Thrush",
                    "Turkey", "Turtle", "Walrus", "Willet", "Yacare", "Tongue", "Singer", "Howler", "Shriek", "Lifter",
                    "Finger", "Runner", "Walker", "Lasher", "Carver", "Kicker", "Roarer", "Shaker", "Hunter", "Weaver",
                    "Binder", "Scribe", "Healer", "Friend", "Knight", "Master", "Wizard", "Jester", "Trader", "Shield",
                    "Dagger", "Leader", "Cougar", "Weasel", "Minnow", "Fisher", "Raptor", "Python", "Condor", "Oriole",
                    "Toucan", "Soarer", "Antler", "Dragon", "Sprite", "Legend", "Lancer", "Glazer", "Ringer", "Keeper",
                    "Spirit", "Sentry", "Collar", "Seeker", "Pirate"
                }
            },
            {
                3,
                new List<string>
                {
                    "Ant", "Ape", "Bat", "Bee", "Bug", "Cat", "Cod", "Cow", "Dog", "Eel", "Elk", "Emu", "Fly", "Fox",
                    "Gnu", "Jay", "Owl", "Pig", "Rat", "Ray", "Yak", "Arm", "Paw", "Bow", "Cub", "Boa", "Gem", "Elf",
                    "Cap"
                }
            },
            {
                7,
                new List<string>
                {
                    "Batfish", "Buffalo", "Buzzard", "Caracal", "Caribou", "Chamois", "Cheetah", "Chicken", "Cowfish",
                    "Dogfish", "Dolphin", "Echidna", "Gazelle", "Gemsbok", "Gerenuk", "Gharial", "Giraffe", "Gorilla",
                    "Goshawk", "Guanaco", "Hamster", "Herring", "Kestrel", "Kouprey", "Leopard", "Lobster", "Macaque",
                    "Mallard", "Manatee", "Markhor", "Meerkat", "Narwhal", "Octopus", "Opossum", "Ostrich", "Panther",
                    "Peacock", "Peafowl", "Peccary", "Pelican", "Penguin", "Pintail", "Piranha", "Polecat", "Quetzal",
                    "Raccoon", "Sardine", "Skimmer", "Skipper", "Skylark", "Tamarin", "Tarsier", "Termite", "Tuatara",
                    "Unicorn", "Vendace", "Wallaby", "Warbler", "Wryneck", "Speaker", "Chanter", "Chatter", "Grabber",
                    "Swisher", "Crusher", "Charger", "Crafter", "Thunder", "Stealer", "Painter", "Drifter", "Stinger",
                    "Samurai", "Warlock", "Warrior", "Paladin", "Fighter", "Watcher", "Terrier", "Sparrow", "Vulture",
                    "Mustang", "Flasher", "Chiller", "Griffin", "Pegasus", "Crystal", "Lantern", "Lighter", "Centaur",
                    "Catcher", "Whimsey", "Quester", "Serpent"
                }
            },
            {
                4,
                new List<string>
                {
                    "Bear", "Bird", "Boar", "Crab", "Deer", "Dove", "Duck", "Fish", "Fowl", "Frog", "Gaur", "Gnat",
                    "Goat", "Gull", "Hare", "Hawk", "Lark", "Lion", "Lynx", "Manx", "Mink", "Mole", "Moth", "Newt",
                    "Oryx", "Pony", "Puma", "Rook", "Seal", "Stag", "Swan", "Tern", "Toad", "Wasp", "Wolf", "Worm",
                    "Wren", "Head", "Fang", "Horn", "Bone", "Seer", "Song", "Wing", "Hand", "Foot", "Palm", "Dive",
                    "Muse", "Snap", "Hair", "Nape", "Dart", "Spur", "King", "Sage", "Bard", "Bane", "Mare", "Crow",
                    "Carp", "Brow", "Mask", "Hide", "Hero", "Ogre", "Myth", "Loon", "Bell", "Bolt", "Wyrm", "Whip",
                    "Burn", "Cowl", "Mark", "Grin", "Edge", "Seed", "Face", "Mind", "Vole", "Boot", "Drop"
                }
            }
        };

        /// <summary>
        /// Source of the second word. This table is read by key value: GetRandomNounOfLength
        /// compares each key with the remaining length. A key must therefore match the letter count
        /// of its words, or names can run past the limit.
        /// </summary>
        private static GeneratorDictionary _nouns = new GeneratorDictionary
        {
            {
                8,
                new List<string>
                {
                    // eight letter animals
                    "Aardvark", "Anaconda", "Anteater", "Antelope", "Capuchin", "Capybara", "Cardinal", "Chipmunk",
                    "Crayfish", "Dormouse", "Dotterel", "Elephant", "Flamingo", "Flatworm", "Hamerkop", "Hedgehog",
                    "Kangaroo", "Kinkajou", "Lyrebird", "Mandrill", "Mongoose", "Mosquito", "Platypus", "Porpoise",
                    "Reindeer", "Seahorse", "Squirrel", "Starling", "Swiftlet", "Shrieker", "Guardian", "Follower",
                    "Stallion", "Cockatoo", "Scorpion", "Wanderer", "Gargoyle"
                }
            },
            {
                5,
                new List<string>
                {
                    "Addax", "Bison", "Camel", "Civet", "Cobra", "Crane", "Eagle", "Eland", "Finch", "Gecko", "Goose",
                    "Grebe", "Heron", "Horse", "Hyena", "Koala", "Lemur", "Llama", "Loris", "Louse", "Macaw", "Mamba",
                    "Moose", "Mouse", "Okapi", "Otter", "Panda", "Pygmy", "Quail", "Quoll", "Ratel", "Raven", "Sable",
                    "Shark", "Sheep", "Shrew", "Skunk", "Sloth", "Snail", "Snake", "Stoat", "Stork", "Tapir", "Teira",
                    "Tiger", "Whale", "Zebra", "Crest", "Crown", "Tooth", "Frill", "Skull", "Voice", "Sight", "Grasp",
                    "Thumb", "Talon", "Touch", "Racer", "Swoop", "Snarl", "Diver", "Spike", "Saver", "Cloud", "Storm",
                    "Scale", "Braid", "Belly", "Thief", "Sting", "Venom", "Queen", "Ninja", "Witch", "Sword", "Knife",
                    "Arrow", "Puppy", "Hound", "Robin", "Viper", "Bunny", "Piper", "Chill", "Fairy", "Pixie", "Rover",
                    "Raver", "Glass", "Flame", "Cloak", "Thorn", "Rider", "Stone", "Scowl", "Spear", "Razor", "Shirt",
                    "Shift"
                }
            },
            {
                9,
                new List<string>
                {
                    // nine letter animals
                    "Albatross", "Alligator", "Angelfish", "Armadillo", "Barracuda", "Butterfly", "Cassowary",
                    "Centipede", "Cockroach", "Cormorant", "Corncrake", "Crocodile", "Crossbill", "Dragonfly",
                    "Earthworm", "Goldfinch", "Goosander", "Jellyfish", "Millipede", "Orangutan", "Partridge",
                    "Porcupine", "Sandpiper", "Tarantula",
                    "Lightning"
                }
            },
            {
                6,
                new List<string>
                {
                    "Alpaca", "Baboon", "Badger", "Beaver", "Beetle", "Caiman", "Cicada", "Coyote", "Curlew", "Donkey",
                    "Dugong", "Dunlin", "Falcon", "Ferret", "Gannet", "Gentoo", "Gerbil", "Gibbon", "Grivet", "Grouse",
                    "Hoopoe", "Hornet", "Iguana", "Impala", "Jackal", "Jaguar", "Kitten", "Lizard", "Locust", "Magpie",
                    "Mantis", "Marten", "Monkey", "Ocelot", "Osprey", "Oyster", "Parrot", "Pigeon", "Plover", "Pollan",
                    "Puffin", "Quagga", "Quelea", "Rabbit", "Salmon", "Scarab", "Serval", "Shrike", "Spider", "Thrush",
                    "Turkey", "Turtle", "Walrus", "Willet", "Yacare", "Tongue", "Singer", "Howler", "Shriek", "Lifter",
                    "Finger", "Runner", "Walker", "Lasher", "Carver", "Kicker", "Roarer", "Shaker", "Hunter", "Weaver",
                    "Binder", "Scribe", "Healer", "Friend", "Knight", "Master", "Wizard", "Jester", "Trader", "Shield",
                    "Dagger", "Leader", "Cougar", "Weasel", "Minnow", "Fisher", "Raptor", "Python", "Condor", "Oriole",
                    "Toucan", "Soarer", "Antler", "Dragon", "Sprite", "Legend", "Lancer", "Glazer", "Ringer", "Keeper",
                    "Spirit", "Sentry", "Collar", "Seeker", "Pirate"
                }
            },
            {
                3,
                new List<string>
                {
                    "Ant", "Ape", "Bat", "Bee", "Bug", "Cat", "Cod", "Cow", "Dog", "Eel", "Elk", "Emu", "Fly", "Fox",
                    "Gnu", "Jay", "Owl", "Pig", "Rat", "Ray", "Yak", "Arm", "Paw", "Bow", "Cub", "Boa", "Gem", "Elf",
                    "Cap"
                }
            },
            {
                7,
                new List<string>
                {
                    "Batfish", "Buffalo", "Buzzard", "Caracal", "Caribou", "Chamois", "Cheetah", "Chicken", "Cowfish",
                    "Dogfish", "Dolphin", "Echidna", "Gazelle", "Gemsbok", "Gerenuk", "Gharial", "Giraffe", "Gorilla",
                    "Goshawk", "Guanaco", "Hamster", "Herring", "Kestrel", "Kouprey", "Leopard", "Lobster", "Macaque",
                    "Mallard", "Manatee", "Markhor", "Meerkat", "Narwhal", "Octopus", "Opossum", "Ostrich", "Panther",
                    "Peacock", "Peafowl", "Peccary", "Pelican", "Penguin", "Pintail", "Piranha", "Polecat", "Quetzal",
                    "Raccoon", "Sardine", "Skimmer", "Skipper", "Skylark", "Tamarin", "Tarsier", "Termite", "Tuatara",
                    "Unicorn", "Vendace", "Wallaby", "Warbler", "Wryneck", "Speaker", "Chanter", "Chatter", "Grabber",
                    "Swisher", "Crusher", "Charger", "Crafter", "Thunder", "Stealer", "Painter", "Drifter", "Stinger",
                    "Samurai", "Warlock", "Warrior", "Paladin", "Fighter", "Watcher", "Terrier", "Sparrow", "Vulture",
                    "Mustang", "Flasher", "Chiller", "Griffin", "Pegasus", "Crystal", "Lantern", "Lighter", "Centaur",
                    "Catcher", "Whimsey", "Quester", "Serpent"
                }
            },
            {
                4,
                new List<string>
                {
                    "Bear", "Bird", "Boar", "Crab", "Deer", "Dove", "Duck", "Fish", "Fowl", "Frog", "Gaur", "Gnat",
                    "Goat", "Gull", "Hare", "Hawk", "Lark", "Lion", "Lynx", "Manx", "Mink", "Mole", "Moth", "Newt",
                    "Oryx", "Pony", "Puma", "Rook", "Seal", "Stag", "Swan", "Tern", "Toad", "Wasp", "Wolf", "Worm",
                    "Wren", "Head", "Fang", "Horn", "Bone", "Seer", "Song", "Wing", "Hand", "Foot", "Palm", "Dive",
                    "Muse", "Snap", "Hair", "Nape", "Dart", "Spur", "King", "Sage", "Bard", "Bane", "Mare", "Crow",
                    "Carp", "Brow", "Mask", "Hide", "Hero", "Ogre", "Myth", "Loon", "Bell", "Bolt", "Wyrm", "Whip",
                    "Burn", "Cowl", "Mark", "Grin", "Edge", "Seed", "Face", "Mind", "Vole", "Boot", "Drop"
                }
            }
        };

        /// <summary>
        /// Returns the first word plus the second, with a two-digit suffix about 70% of the time
        /// when there is room. The first word is chosen without regard to maxLength; only the
        /// second is fitted into what remains.
        /// </summary>
        public static string GenerateName(int maxLength)
        {
            var adjective = GetRandomAdjective();
            // Example: maxLength 16 and adjective "Falcon" leave 10, so groups 3 to 9 qualify.
            // With "Albatross" and maxLength 12 only 3 remain. No key is below 3, so the noun
            // comes back as the empty string and the name is the adjective alone.
            var noun = GetRandomNounOfLength(maxLength - adjective.Length);

            // The suffix needs two characters, so it is only tried when the pair is at least three
            // shorter than maxLength. Random.value above 0.3 then gives it roughly a 70% chance.
            // Example: "FalconOtter" has 11 letters and 14 > 11, so the result may be
            // "FalconOtter42", 13 characters.
            if ((maxLength - 2) > (adjective.Length + noun.Length) && UnityEngine.Random.value > 0.3f)
            {
                // The integer overload of Random.Range excludes its upper bound, so the suffix
                // runs from 10 to 98 and always has two digits.
                return $"{adjective}{noun}{UnityEngine.Random.Range(10, 99)}";
            }

            return adjective + noun;
        }

        /// <summary>
        /// Treats index as a position in the key enumeration and returns the list stored under the
        /// key found there. The variable key first serves as the position counter and is then
        /// overwritten with the real key when the position matches.
        /// </summary>
        static List<string> GetEntries(int index, GeneratorDictionary dictionary)
        {
            int key = 0;
            foreach (var k in dictionary.Keys)
            {
                if (key == index)
                {
                    // Example: if the keys enumerate in initializer order 8, 5, 9, ..., index 2
                    // counts 0 and 1 past the first two keys, matches on the third, and sets key
                    // to 9.
                    key = k;
                    break;
                }

                key++;
            }

            // The shown callers pass an index drawn below Keys.Count, so a match has been found
            // and key now holds a real key, not a count.
            return dictionary[key];
        }

        /// <summary>
        /// Chooses a length group with equal chance, then a word with equal chance within it. A
        /// single word from the 29-entry three-letter group is therefore more likely than one from
        /// the larger groups.
        /// </summary>
        static string GetRandomAdjective()
        {
            // Random.Range with int arguments excludes the upper bound, which gives GetEntries a
            // position from 0 to Count-1.
            var entries = GetEntries(UnityEngine.Random.Range(0, _adjectives.Keys.Count), _adjectives);
            var index = UnityEngine.Random.Range(0, entries.Count);

            return entries[index];
        }

        /// <summary>
        /// Picks a word from a group whose key is below length. It chooses among the qualifying
        /// groups with equal chance, then among that group's words. When no group qualifies it
        /// returns the empty string.
        /// </summary>
        private static string GetRandomNounOfLength(int length)
        {
            var potentialLevels = new List<int>();

            // get the proper part of the length map to grab a creature from
            foreach (var k in _nouns.Keys)
            {
                // The comparison is strict: a key equal to the remaining length is left out. With
                // 5 left, only groups 3 and 4 are candidates.
                if (k < length)
                    potentialLevels.Add(k);
            }

            // This happens when length is 3 or less, since the smallest key is 3. That includes
            // zero or negative values when the first word is as long as the limit or longer.
            if (potentialLevels.Count == 0)
            {
                return "";
            }

            // The random index points into potentialLevels, whose elements are actual keys. This
            // is a direct lookup by key, unlike the positional lookup in GetEntries.
            var entries = _nouns[potentialLevels[UnityEngine.Random.Range(0, potentialLevels.Count)]];
            if (entries.Count < 0)
            {
                return "";
            }

            // The exclusive upper bound of Range keeps index inside the chosen list.
            var index = UnityEngine.Random.Range(0, entries.Count);

            return entries[index];
        }

        //The following are seedable versions of the above:

        public static string GenerateName(int maxLength, int seed)
        {
            return "你";
        }

        /// <summary>
        /// Same two-step pick as the Unity-based version, with both positions drawn from the
        /// supplied generator. Next(n) returns 0 to n-1, matching the exclusive bound used by
        /// Random.Range.
        /// </summary>
        static string GetRandomAdjective(System.Random rand)
        {
            // Draws from rand happen in a fixed order, group first and word second. Reordering
            // them changes which names a given seed produces.
            var entries = GetEntries(rand.Next(_adjectives.Keys.Count), _adjectives);
            var index = rand.Next(entries.Count);

            return entries[index];
        }

        /// <summary>
        /// Mirrors GetRandomNounOfLength but draws from the caller's generator. A generator in the
        /// same state and the same length give the same noun, or the empty string when no key is
        /// below length.
        /// </summary>
        static string GetRandomNounOfLength(int length, System.Random rand)
        {
            var potentialLevels = new List<int>();

            // get the proper part of the length map to grab a creature from
            foreach (var k in _nouns.Keys)
            {
                if (k < length)
                    potentialLevels.Add(k);
            }

            if (potentialLevels.Count == 0)
            {
                // No draw is taken from rand on this path, so the generator's later output differs
                // from the path where a noun is chosen.
                return "";
            }

            // One draw picks the group here and one more picks the word below. For a seeded
            // generator to reproduce a name, the number and order of these draws must stay fixed.
            var entries = _nouns[potentialLevels[rand.Next(potentialLevels.Count)]];
            if (entries.Count < 0)
            {
                return "";
            }

            // Next's upper bound is exclusive, so index stays within the group's list.
            var index = rand.Next(entries.Count);

            return entries[index];
        }
    }
}
