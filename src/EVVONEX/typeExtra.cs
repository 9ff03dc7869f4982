/*
 * Defines the data for a dot-and-line layout: a group's dot positions, plus one-way and two-way
 * links given as start and end indices. By the field notes, each one-way link adds one node to the
 * total and each two-way link adds two.
 */
using System;
using UnityEngine;

namespace EVVONEX
{

    // 대쉬 셋팅 
    public struct TwoWay
    {
        public Int32 start;
        public Int32 end;
    }

    public struct OneWay
    {
        public Int32 start;
        public Int32 end;
    }

    public struct DotPosition
    {
        public float pos_x;
        public float pos_y;
    }

    public struct tbl_Dots
    {
        public bool hasValue;

        public int groupID;
        public String name;
        public int lineType;

        public Vector3[] DotPositions;

        public int numOneways; // 전체노드 갯수에 영향을 줌 ( 단방향, +1 )
        public int numTwoways; // 전체노드 갯수에 영향을 줌 ( 양방향, +2 )

        public OneWay[] Oneways;
        public TwoWay[] TwoWays;
    }



}
