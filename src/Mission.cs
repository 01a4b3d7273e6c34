/*
 * Holds one level's setup: block counts per difficulty, split into new and old blocks, plus their
 * spacing. The constructor derives from these the total block count, the coin count and the score
 * thresholds for the stars. GetInfinitiveMission builds the endless variant with no blocks of any
 * kind and a length taken from BlocksController.
 */
using UnityEngine;

/// <summary>
/// Derives from UnityEngine.Object but is built with new, not by Unity.
/// </summary>
public class Mission : Object {
    public float dist;
    public float distanceBetweenBlocks;
    public int blocksQuantity;
    public int newEasyBlocks;
    public int newNormalBlocks;
    public int newHardBlocks;
    public int newExtremeBlocks;
    public int oldEasyBlocks;
    public int oldNormalBlocks;
    public int oldHardBlocks;
    public int oldExtremeBlocks;
    public int cointsQuantity;
    public int firstStarCost;
    public int secondStarCost;
    public int thirdStarCost;

    public Mission(float distanceBetweenBlocks,
        int newEasyBlocks, int newNormalBlocks, int newHardBlocks, int newExtremeBlocks,
        int oldEasyBlocks, int oldNormalBlocks, int oldHardBlocks, int oldExtremeBlocks)
    {
        this.distanceBetweenBlocks = distanceBetweenBlocks;
        // Total of all eight counts; GetInfinitiveMission overwrites it afterwards.
        blocksQuantity = newEasyBlocks + newNormalBlocks + newHardBlocks + newExtremeBlocks
            + oldEasyBlocks + oldNormalBlocks + oldHardBlocks + oldExtremeBlocks;

        this.newEasyBlocks = newEasyBlocks;
        this.newNormalBlocks = newNormalBlocks;
        this.newHardBlocks = newHardBlocks;
        this.newExtremeBlocks = newExtremeBlocks;
        this.oldEasyBlocks = oldEasyBlocks;
        this.oldNormalBlocks = oldNormalBlocks;
        this.oldHardBlocks = oldHardBlocks;
        this.oldExtremeBlocks = oldExtremeBlocks;

        firstStarCost = 0;

        // Weighted score: easy 7.3, normal 10.4, hard 13.5, extreme 44 per block, times 10,
        // truncated by the int cast.
        int x = (int)(
            ((newEasyBlocks + oldEasyBlocks) * 7.3f + 
            (newNormalBlocks + oldNormalBlocks) * 10.4f + 
            (newHardBlocks + oldHardBlocks) * 13.5f +
            (newExtremeBlocks + oldExtremeBlocks) * 44f) * 10);

        int difficultyMultiplyer = -1;
        // Adds 11 times min(k, 3) for the k-th block from 0: 0, 11, 22, then 33 for each further
        // block.
        for (int i = 0; i < blocksQuantity; i += 1) {
            difficultyMultiplyer += 1;
            if (difficultyMultiplyer >= 3) {
                difficultyMultiplyer = 3;
            }
            x += difficultyMultiplyer * 11;
        }

        // Example with 2 extreme blocks only: x = 880 + 0 + 11 = 891, second star (int)(891*0.65)
        // = 579, third star 890, coins 2*8 = 16.
        cointsQuantity = easyBlocksNumber * 4 + normalBlocksNumber * 6 + hardBlocksNumber * 8 + extremeBlocksNumber * 8;
        secondStarCost = (int)(x * 0.65f);
        thirdStarCost = x - 1;
    }

    public int easyBlocksNumber {
        get {
            return oldEasyBlocks + newEasyBlocks;
        }
    }

    public int normalBlocksNumber {
        get {
            return oldNormalBlocks + newNormalBlocks;
        }
    }

    public int hardBlocksNumber {
        get {
            return oldHardBlocks + newHardBlocks;
        }
    }

    public int extremeBlocksNumber {
        get {
            return oldExtremeBlocks + newExtremeBlocks;
        }
    }

    public int[] NewBlockArray() {
        // Order is easy, normal, hard, extreme, matching OldBlockArray.
        return new int[4] { newEasyBlocks, newNormalBlocks, newHardBlocks, newExtremeBlocks};
    }

    public int[] OldBlockArray() {
        return new int[4] { oldEasyBlocks, oldNormalBlocks, oldHardBlocks, oldExtremeBlocks };
    }

    public static Mission GetInfinitiveMission() {
        // The initializer runs after the constructor, so its zero stars and BlocksController
        // length replace the derived values; coins stay 0.
        return new Mission(15f, 0, 0, 0, 0, 0, 0, 0, 0)
        {
            firstStarCost = 0,
            secondStarCost = 0,
            thirdStarCost = 0,
            blocksQuantity = BlocksController.GetInfinitiveMissionLenght()
        };
    }
}
