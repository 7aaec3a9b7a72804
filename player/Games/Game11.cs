/*
 * Builds the balloon-word scene: a balloon prefab whose body and word are sequences, relisten and
 * check buttons, and three clouds. Each cloud holds one child sequence per word, listing that
 * word's syllables. Every list here follows the order of words, so index i means the same word in
 * the clips, the balloon's Word sequence and the clouds.
 */
using System;
using System.Linq;
using EduUtils.Visual;
using Games.Game11;
using Scripts.Interface;
using UnityEngine;
using static Player.Scene;

namespace Player
{
    /// <summary>BalloonWordGame's scene: the balloon prefab with its words, three clouds holding the pieces.</summary>
    public static class Game11
    {
        /// <summary>
        /// words[i] and pieces[i] must stay paired, since Cloud takes the syllables of words[i]
        /// from pieces[i] by position.
        /// </summary>
        private static readonly string[] words = { "cavalo", "macaco", "panela", "sapato" };
        private static readonly string[][] pieces = { new[] { "ca", "va", "lo" }, new[] { "ma", "ca", "co" }, new[] { "pa", "ne", "la" }, new[] { "sa", "pa", "to" } };

        public static Func<GameResult> Build()
        {
            BalloonWordGame game = Add<BalloonWordGame>("BalloonWordGame");
            game.goodFXClip = Clip("good");
            game.badFXClip = Clip("bad");
            game.Clips = Clips(words);
            game.starsFX = Stars();
            GameObject balloon = Obj("Balloon", null, 0, 2);
            Seq("Body", balloon, 0, 0, "Red", "Blue");
            Seq("Word", balloon, 0, -1, words);
            game.ballonPrefab = Prefab(balloon);
            game.relistenButton = Obj("Relisten", null, -7, -4);
            game.checkButton = Obj("Check", null, 7, -4);
            GameObject clouds = Obj("Clouds");
            // Three clouds, Cloud1 to Cloud3, at x = -6, 0 and 6.
            game.clouds = Row(3, i => Cloud("Cloud" + (i + 1), clouds, -6 + i * 6));
            game.lifeHUD = Lives();
            game.toAsk = 3;
            return Watch(game);
        }

        // the highlight is the cloud's first child; the cloud shows one word, the word one of its pieces
        private static ObjectSequence Cloud(string name, GameObject parent, float x)
        {
            GameObject cloud = Obj(name, parent, x, -3);
            // Created before the word sequences below so that it comes first among the cloud's
            // children.
            Obj("Highlight", cloud, active: false);
            ObjectSequence seq = cloud.AddComponent<ObjectSequence>();
            seq.children = words.Select((word, i) => Seq(word, cloud, 0, 0, pieces[i]).gameObject).ToArray();
            // Each cloud starts on its first word sequence, cavalo's.
            seq.setCurrentChildIndex(0);
            return seq;
        }
    }
}
