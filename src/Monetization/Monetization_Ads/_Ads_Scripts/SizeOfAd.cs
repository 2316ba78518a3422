/*
 * Five ad size kinds, stored as integers, so renumbering changes saved values.
 */
using System;

[Serializable]
public enum SizeOfAd {
	Banner = 0,
	MediumRectangle = 1,
	IABBanner = 2,
	Leaderboard = 3,
	SmartBanner = 4,
}
