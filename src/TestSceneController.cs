/*
 * When the scene starts, sends one FunDoorGameRequest through the shared FunSlotsServerClient
 * instance. It logs the status code and body on success, or the error data on failure.
 */
using UnityEngine;
using Core.Server.Request;
using Core.Server.Response;
using Scripts.Slots.Fun.Core.Server;
using Scripts.Slots.Fun.Core.Server.http.impl;
using Scripts.Slots.Fun.Core.Server.Response;
using BestHTTP;

public class TestSceneController : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
	LogUtil.D ("requet was sent.");
	var server = FunSlotsServerClient.Instance;
	// LinesCount and BetLine are set by the object initializer after the constructor has run with
	// "fruit".
	var request = new Core.Server.Request.FunDoorGameRequest("fruit") {
	    LinesCount = 3,
	    BetLine = 2	
	};
	server.SendRequest(request, (response) => {
		LogUtil.D ("on success");
		LogUtil.D ("status code = " + response.GetStatusCode());
		LogUtil.D ("BodyAsText = " + response.GetBodyAsText());
	}, (errorData) => {
		LogUtil.D ("errorData = " + errorData.ToString());
	    });
    }


    void Update()
    {
    }
}
