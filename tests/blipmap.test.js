// Starts the built app on 127.0.0.1 and drives it in Debian's chromium as a user would.
const { test, before, after } = require('node:test');
const assert = require('node:assert');
const { spawn } = require('node:child_process');
const { chromium } = require('playwright-core');

let app, url, browser;
const sleep = ms => new Promise(resolve => setTimeout(resolve, ms));

before(async () => {
    app = spawn('dotnet', ['run', '--no-build', '--project', '../src', '--', '--urls', 'http://127.0.0.1:0'], { detached: true });
    url = await new Promise(resolve => app.stdout.on('data', data => {
        const match = /Now listening on: (\S+)/.exec(data);
        if (match) resolve(match[1]);
    }));
    browser = await chromium.launch({
        executablePath: '/usr/bin/chromium',
        args: ['--no-sandbox', '--disable-gpu', '--disable-quic', '--no-first-run', '--disable-background-networking',
            '--disable-component-update', '--disable-sync'],
    });
});

after(async () => {
    await browser?.close();
    process.kill(-app.pid);
});

// Opens "/" and clicks Load until the interactive page answers.
async function open() {
    const page = await browser.newPage();
    await page.goto(url);
    while (!await page.getByText('Playing Lights').isVisible()) {
        await page.getByRole('button', { name: 'Load' }).click();
        await sleep(200);
    }
    return page;
}

// Counts the blips along the canvas' rows and columns, and reads the first blip's centre colour.
const preview = page => page.evaluate(() => {
    const canvas = document.querySelector('#blipmapvisualizer canvas');
    const { width, height } = canvas;
    const data = canvas.getContext('2d').getImageData(0, 0, width, height).data;
    const lit = (x, y) => x >= 0 && y >= 0 && data[(y * width + x) * 4 + 3] > 0;
    const runs = (length, on) => Array.from({ length }, (_, i) => on(i) && !on(i - 1)).filter(Boolean).length;
    let rows = 0, cols = 0;
    for (let y = 0; y < height; y++) cols = Math.max(cols, runs(width, x => lit(x, y)));
    for (let x = 0; x < width; x++) rows = Math.max(rows, runs(height, y => lit(x, y)));
    const centre = (Math.floor(height / rows / 2) * width + Math.floor(width / cols / 2)) * 4;
    return { grid: [rows, cols], colour: data.slice(centre, centre + 3).join() };
});

async function gridBecomes(page, want) {
    for (let i = 0; i < 50 && `${(await preview(page)).grid}` !== `${want}`; i++) await sleep(100);
    assert.deepStrictEqual((await preview(page)).grid, want);
}

const slider = (page, index, value) => page.locator('input[type=range]').nth(index).fill(value);
const save = (page, index) => page.locator('button.mud-icon-button.mud-primary-text').nth(index).click();

test('the app opens with its panels, and the Overview shows the current state', async () => {
    const page = await open();
    assert.ok((await page.request.get(`${url}/_content/MudBlazor/MudBlazor.min.css`)).ok());
    for (const text of ['Grid configuration', 'Animation settings', 'Live preview', 'Rows: 5', 'Columns: 5', 'Framerate: 5'])
        await page.getByText(text, { exact: true }).waitFor();
    await slider(page, 2, '30');
    await page.getByText('Framerate: 30').waitFor();
    await page.getByRole('link', { name: 'Overview' }).click();
    for (const text of ['Framerate: 30', 'Live preview is enabled.', 'Animation playing: Lights'])
        await page.getByText(text).waitFor();
});

test('Load draws the 5 x 5 grid of blips', async () => {
    await gridBecomes(await open(), [5, 5]);
});

test('Grid configuration: Save sets the grid size, Save beside Enabled stops and restarts the preview', async () => {
    const page = await open();
    await slider(page, 0, '2');
    await slider(page, 1, '3');
    await save(page, 1);
    await gridBecomes(page, [2, 3]);
    for (const want of [[0, 0], [2, 3]]) {
        await page.getByRole('checkbox').nth(0).click();
        await save(page, 0);
        await gridBecomes(page, want);
    }
});

test('Animation settings: colours move at the defaults and hold at framerate 0 or with animation off', async () => {
    const page = await open();
    const moves = async () => {
        await sleep(300);
        const first = (await preview(page)).colour;
        await sleep(1000);
        return first !== (await preview(page)).colour;
    };
    assert.ok(await moves());
    for (const [framerate, want] of [['0', false], ['5', true]]) {
        await slider(page, 2, framerate);
        await save(page, 2);
        assert.strictEqual(await moves(), want);
    }
    await page.getByRole('checkbox').nth(1).click();
    await save(page, 2);
    assert.ok(!await moves());
});
