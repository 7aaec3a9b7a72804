/*
 * Builds the image-letter scene: an image prefab over 35 pictures, their clips in the same order,
 * three letter circles with colour and letter sequences, Bubu's face and relisten. A picture's
 * index in images is shared by the clips and the prefab's sequence.
 */
using System;
using System.Linq;
using EduUtils.GameUtil;
using EduUtils.Visual;
using Games.Game7;
using Scripts.Interface;
using UnityEngine;
using static Player.Scene;

namespace Player
{
    /// <summary>BubuImageLetterGame's scene: the images (the game lists 15, 31, 32, 34 as starting with two letters), three letter circles, Bubu.</summary>
    public static class Game7
    {
        /// <summary>
        /// Counting from zero, Chave is 15, Chuva 31, Chapeu 32 and Chocolate 34. Inserting or
        /// moving a name shifts these indices.
        /// </summary>
        private static readonly string[] images =
        {
            "Abelha", "Bola", "Casa", "Dado", "Elefante", "Faca", "Gato", "Hipopotamo", "Igreja", "Janela", "Leao", "Macaco",
            "Navio", "Ovo", "Pato", "Chave", "Queijo", "Rato", "Sapo", "Tatu", "Uva", "Vaca", "Xicara", "Zebra", "Anel",
            "Barco", "Cama", "Dente", "Estrela", "Foca", "Galo", "Chuva", "Chapeu", "Lua", "Chocolate",
        };

        // "C" follows "Ch": the game keeps it out of Chuva's circles
        private static readonly string[] letters = { "A", "B", "Ch", "C", "D", "E", "F", "G", "H", "I", "J", "L", "M", "N", "O", "P", "Q", "R", "S", "T", "U", "V", "X", "Z" };

        public static Func<GameResult> Build()
        {
            BubuImageLetterGame game = Add<BubuImageLetterGame>("BubuImageLetterGame");
            game.Clips = Clips(images);
            game.goodFXClip = Clip("good");
            game.badFXClip = Clip("bad");
            game.starsFX = Stars();
            game.spawnPosition = Obj("ImagePlace", null, 0, 2).transform;
            game.relistenButton = Obj("Relisten", null, -7, -4);
            game.answerCircle = Row(3, i => Circle("Circle" + (i + 1), -4 + i * 4));
            game.imagePrefab = Prefab(Seq("Image", null, 0, 0, images));
            game.bubu = Seq("Bubu", null, -7, 1, "Neutral", "Happy", "Sad");
            game.lifeHUD = Lives();
            game.toAsk = 3;
            return Watch(game);
        }

        // a circle's first sequence is its colour, its second its letter
        private static GameObject Circle(string name, float x)
        {
            GameObject circle = Obj(name, null, x, -2);
            Seq("Body", circle, 0, 0, "Red", "Blue", "Green");
            Seq("Letter", circle, 0, 0, letters);
            // The ObjectResetter goes on the circle itself, not on its two sequences.
            circle.AddComponent<ObjectResetter>();
            return circle;
        }
    }
}
